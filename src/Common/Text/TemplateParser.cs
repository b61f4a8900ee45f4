using System.Collections;
using System.Text.RegularExpressions;

namespace Dordetro.Common.Text
{
    /// <summary>
    /// Fills ${name} variables in a template; a variable that was never set stays as written.
    /// </summary>
    public class TemplateParser
    {
        private string _Template = string.Empty;
        private Hashtable _Variables = new Hashtable();

        public void SetTemplate(string template)
        {
            _Template = template;
        }

        public void SetVariable(string name, string value)
        {
            _Variables[name] = value;
        }

        public string Parse()
        {
            return Regex.Replace(_Template, @"\$\{(\w+)\}", delegate(Match match)
            {
                string name = match.Groups[1].Value;
                return _Variables.Contains(name) ? (string)_Variables[name] : match.Value;
            });
        }
    }
}
