/*
 * Holds one line of text together with the colour to show it in. Both values can be set at
 * construction and changed afterwards through the properties.
 */
using System.Drawing;

namespace Dordetro.SitemapGen
{
    public class ColorLine
    {
        #region Private varaibles

        private string _Text;
        private Color _Color;

        #endregion

        #region constructor

        /// <summary>
        /// Assigns through the property setters, which store the values unchanged.
        /// </summary>
        public ColorLine(string text, Color color)
        {
            this.Text = text;
            this.Color = color;
        }

        #endregion

        #region Public properties

        public string Text
        {
            get 
            {
                return this._Text; 
            }
            set
            {
                this._Text = value;
            }
        }

        public Color Color
        {
            get 
            { 
                return this._Color; 
            }
            
            set
            {
                this._Color = value;
            }
        }

        #endregion
    }
}
