/*
 * Wraps the comctl32 image-list drag functions in public static methods, so callers can show a
 * drag image that follows the cursor. The static constructor calls InitCommonControls before any
 * wrapper is used. Per the Win32 API, a drag runs IL_BeginDrag with the image and hotspot, then
 * IL_DragEnter on the window to lock, then IL_DragMove as the cursor moves, then IL_DragLeave and
 * IL_EndDrag. Each wrapper passes its arguments through and returns the native result.
 */
using System;
using System.Runtime.InteropServices;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// 驱动拖拉imagelist的类
	/// </summary>
	public class DragHelper
	{
		[DllImport("comctl32.dll")]
		public static extern bool InitCommonControls();

		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot); 
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern bool ImageList_DragMove(int x, int y); 
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern void ImageList_EndDrag(); 
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y); 
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern bool ImageList_DragLeave(IntPtr hwndLock); 
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern bool ImageList_DragShowNolock(bool fShow); 
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)] 
		private static extern bool ImageList_SetIconSize(IntPtr himl, int cx, int cy);
 
		/// <summary>
		/// Runs once, before the first use of any member of the class, so the common controls
		/// library is set up before any drag call reaches it.
		/// </summary>
		static DragHelper() {
			InitCommonControls();
		}
 
		/// <summary>
		/// iTrack is the index of the image within himlTrack. dxHotspot and dyHotspot give where
		/// the cursor sits inside the drag image.
		/// </summary>
		public static bool IL_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot) {
			return ImageList_BeginDrag(himlTrack, iTrack, dxHotspot, dyHotspot); 
		}
	
		public static bool IL_DragMove(int x, int y) {
			return ImageList_DragMove(x, y); 
		}
	
		public static void IL_EndDrag() {
			ImageList_EndDrag(); 
		}

		/// <summary>
		/// Per the Win32 API, x and y are relative to the window's upper-left corner, and that
		/// window is locked against updates until IL_DragLeave. IL_DragShowNolock can hide or show
		/// the image while the lock holds.
		/// </summary>
		public static bool IL_DragEnter(IntPtr hwndLock, int x, int y) {
			return ImageList_DragEnter(hwndLock, x, y);
		}
	
		public static bool IL_DragLeave(IntPtr hwndLock) {
			return ImageList_DragLeave(hwndLock); 
		}
	
		public static bool IL_DragShowNolock(bool fShow) {
			return ImageList_DragShowNolock(fShow); 
		}
	
		/// <summary>
		/// Per the Win32 API, resizing the images to cx by cy also removes every image from the
		/// list given by himl.
		/// </summary>
		public static bool IL_SetIconSize(IntPtr himl, int cx, int cy)
		{
			return ImageList_SetIconSize(himl, cx, cy);
		}
	}
}
