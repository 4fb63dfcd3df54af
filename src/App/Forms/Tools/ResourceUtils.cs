/*
 * Returns an open stream for the first manifest resource in the executing assembly whose name ends
 * with the given id, ignoring case, or null when no name matches.
 */
using System.IO;
using System.Reflection;

namespace App.Forms.Tools
{
	public class ResourceUtils
	{
		/// <summary>
		/// Get embedded file stream.
		/// </summary>
		public static Stream GetResource(string id)
		{
			Stream result = null;
			var assembly = Assembly.GetExecutingAssembly();
			var resources = assembly.GetManifestResourceNames();

			foreach (var resource in resources)
			{
				if (resource.EndsWith(id, System.StringComparison.OrdinalIgnoreCase))
				{
                    result = assembly.GetManifestResourceStream(resource);
					break;
				}
			}

			return result;
		}
	}
}
