/*
 * Loads resources from the assembly of whoever calls a public method; each of these is marked
 * NoInlining so that Assembly.GetCallingAssembly sees that caller. Open throws
 * MissingManifestResourceException for an unknown manifest name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Drarovex.MultiTerm.Utility
{
	/// <summary>
	/// Embedded files and strings of the calling assembly.
	/// </summary>
	public static class General
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Bitmap GetBitmapFromResource(string manifestName)
		{
			using (Stream stream = Open(Assembly.GetCallingAssembly(), manifestName))
			using (Bitmap bitmap = new Bitmap(stream))
			{
				// A Bitmap made from a stream needs that stream for its lifetime, so a copy is
				// returned and both are disposed.
				return new Bitmap(bitmap);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Icon GetIconFromResource(string manifestName)
		{
			using (Stream stream = Open(Assembly.GetCallingAssembly(), manifestName))
			{
				return new Icon(stream);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetStringFromResource(string baseName, string key)
		{
			return new ResourceManager(baseName, Assembly.GetCallingAssembly()).GetString(key);
		}

		private static Stream Open(Assembly assembly, string manifestName)
		{
			Stream stream = assembly.GetManifestResourceStream(manifestName);
			if (stream == null)
				throw new MissingManifestResourceException(manifestName);
			return stream;
		}
	}
}
