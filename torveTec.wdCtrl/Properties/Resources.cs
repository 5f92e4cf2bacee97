/*
 * Gives typed access to bitmaps stored as embedded resources in this assembly, all fetched through
 * one shared ResourceManager. Each property looks its image up by name on every read, and nothing
 * here keeps the returned Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace torveTec.wdCtrl.Properties
{
	/// <summary>
	/// Strongly-typed access to the images in Resources.resx.
	/// </summary>
	internal static class Resources
	{
		static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				// Built on first access and reused afterwards; it looks up the embedded resources
				// of this assembly under this base name.
				if (resourceMan == null)
					resourceMan = new ResourceManager("torveTec.wdCtrl.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// A missing name makes GetObject return null, which the cast passes through; a resource
		/// that is not a Bitmap makes the cast throw.
		/// </summary>
		static Bitmap Get(string name) { return (Bitmap)ResourceManager.GetObject(name); }

		internal static Bitmap head_question { get { return Get("head_question"); } }
		internal static Bitmap really { get { return Get("really"); } }
		internal static Bitmap sad { get { return Get("sad"); } }
		internal static Bitmap error { get { return Get("error"); } }
		internal static Bitmap warning { get { return Get("warning"); } }
		internal static Bitmap zoom_in { get { return Get("zoom_in"); } }
		internal static Bitmap zoom_out { get { return Get("zoom_out"); } }
		internal static Bitmap button_next { get { return Get("button_next"); } }
		internal static Bitmap button_previous { get { return Get("button_previous"); } }
	}
}
