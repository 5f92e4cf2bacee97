using System.Drawing;
using System.Resources;

namespace torveTec.Filtering.Properties
{
	/// <summary>
	/// The pictures of the evaluation reminder and the About box, from ImageResources.resx.
	/// </summary>
	internal static class ImageResources
	{
		static ResourceManager resourceManager = new ResourceManager("torveTec.Filtering.Properties.ImageResources", typeof(ImageResources).Assembly);

		internal static Bitmap EvalSplash
		{
			get { return (Bitmap)resourceManager.GetObject("EvalSplash"); }
		}
		internal static Bitmap Logo
		{
			get { return (Bitmap)resourceManager.GetObject("Logo"); }
		}
	}
}
