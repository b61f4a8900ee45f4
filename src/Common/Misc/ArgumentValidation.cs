/*
 * Throws the standard argument exceptions for null or empty arguments, passing the parameter name
 * on to them.
 */
using System;

namespace Dordetro.Common.Misc
{
    public class ArgumentValidation
    {
        public static void CheckForNullReference(object variable, string variableName)
        {
            if (variable == null)
                throw new ArgumentNullException(variableName);
        }

        public static void CheckForEmptyString(string variable, string variableName)
        {
            // The null check runs first, so a null string gives ArgumentNullException instead of
            // failing when Length is read.
            CheckForNullReference(variable, variableName);
            if (variable.Length == 0)
                throw new ArgumentException("The value can not be an empty string.", variableName);
        }
    }
}
