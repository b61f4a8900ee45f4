// Stand-in for the parts of DevExpress.Utils and DevExpress.Data that SitemapGen names, which no
// package registry serves. Written from SitemapGen's calls alone.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        DateTime
    }

    public enum HorzAlignment
    {
        Center,
        Far
    }

    public enum VertAlignment
    {
        Top,
        Center
    }

    [Flags]
    public enum StyleOptions
    {
        UseBackColor = 1,
        UseForeColor = 2,
        UseFont = 4,
        UseTextOptions = 8
    }

    public class FormatInfo
    {
        private FormatType _FormatType = FormatType.None;
        private string _FormatString = string.Empty;

        public FormatType FormatType
        {
            get { return _FormatType; }
            set { _FormatType = value; }
        }

        public string FormatString
        {
            get { return _FormatString; }
            set { _FormatString = value; }
        }

        internal string GetDisplayText(object value)
        {
            IFormattable formattable = value as IFormattable;
            if (_FormatType != FormatType.None && formattable != null)
                return formattable.ToString(_FormatString, CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// The look of one element of the grid. The stand-in draws with the framework's look and
    /// ignores it.
    /// </summary>
    public class ViewStyleEx
    {
        public ViewStyleEx(string name, string element, Font font, string text, bool option1, bool option2, bool option3,
            HorzAlignment horzAlignment, VertAlignment vertAlignment, Image image,
            Color backColor, Color foreColor, Color backColor2, LinearGradientMode gradientMode)
        {
        }

        public ViewStyleEx(string name, string element, Font font, StyleOptions options,
            Color backColor, Color foreColor, Color backColor2, LinearGradientMode gradientMode)
        {
        }

        public ViewStyleEx(string name, string element, Font font,
            Color backColor, Color foreColor, Color backColor2, LinearGradientMode gradientMode)
        {
        }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        None,
        Count
    }

    /// <summary>
    /// A list that a grid can show.
    /// </summary>
    public interface IXtraList : IList
    {
    }
}
