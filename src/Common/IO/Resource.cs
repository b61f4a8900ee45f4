/*
 * Reads a text file embedded in an assembly and returns its whole content as one string.
 */
using System;
using System.IO;
using System.Reflection;

namespace Dordetro.Common.IO
{
    public class Resource
    {
        /// <summary>
        /// Reads an embedded text file by its manifest resource name.
        /// </summary>
        public static string ReadFileFromResource(string name, Assembly assembly)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                // GetManifestResourceStream returns null rather than throwing when the name is
                // unknown, so this check turns that case into an ArgumentException that names both
                // the resource and the assembly.
                if (stream == null)
                    throw new ArgumentException(string.Format("Resource {0} not found in {1}", name, assembly.FullName), "name");
                using (StreamReader reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
