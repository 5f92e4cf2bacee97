/*
 * Gathers the Win32 constants, structures and user32/gdi32 imports the control uses to read and
 * set scroll bars, recognise window messages, copy pixels between device contexts and read or
 * change window values. The enums supply the numeric codes the native calls expect. SCROLLINFO is
 * passed by reference to GetScrollInfo and SetScrollInfo, which read or fill it in place.
 */
using System;
using System.Runtime.InteropServices;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// 类型定义
	/// </summary>
	public class Win32
	{ 
		/**
		 * SB Types
		 */
		public enum SB
		{
			SB_HORZ						 = 0,
			SB_VERT						 = 1,
			SB_CTL						 = 2,
			SB_BOTH						 = 3
		}

		/**
		 * GetScrollInfo mask
		 */
		public enum SIF
		{
			SIF_RANGE                    = 0x0001,
			SIF_PAGE                     = 0x0002,
			SIF_POS                      = 0x0004,
			SIF_DISABLENOSCROLL          = 0x0008,
			SIF_TRACKPOS                 = 0x0010,
			/// <summary>
			/// SIF_ALL combines RANGE, PAGE, POS and TRACKPOS: 0x1 + 0x2 + 0x4 + 0x10 = 0x17. It
			/// leaves out SIF_DISABLENOSCROLL.
			/// </summary>
			SIF_ALL                      = 0x0017
		}

		/**
		 * WIndow Messages
		 */
		public enum WM
		{
			WM_SIZE                      = 0x0005,
			WM_KILLFOCUS                 = 0x0008,
			WM_PAINT                     = 0x000F,
			WM_COMMAND                   = 0x0111,
			WM_HSCROLL                   = 0x0114,
			WM_VSCROLL                   = 0x0115,
			WM_MOUSEWHEEL                = 0x020A,
			WM_SIZING                    = 0x0214,
			WM_KEYUP                     = 0x0101
		}

		/// <summary>
		/// Field order matches the native RECT layout. Per the Win32 convention, right and bottom
		/// lie just outside the rectangle.
		/// </summary>
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		} 

		/**
		 * PInvoke Define: GetScrollInfo API 
		 */
		public struct SCROLLINFO
		{
			/// <summary>
			/// Before either call, cbSize must hold the structure size (for example from
			/// Marshal.SizeOf) and fMask the SIF bits. Only the members named in fMask are read or
			/// filled.
			/// </summary>
			public int cbSize;
			public int fMask;
			public int nMin;
			public int nMax;
			public int nPage;
			public int nPos;
			public int nTrackPos;
		} 

		/**
		 * PInvoke: GetScrollInfo API 
		 */
		[DllImport("user32.dll")]
		public static extern bool GetScrollInfo(
			IntPtr hwnd, int fnBar, ref SCROLLINFO  lpsi);

		/**
		 * PInvoke: SetScrollInfo API 
		 */
		[DllImport("user32.dll")]
		public static extern bool SetScrollInfo(
			IntPtr hwnd, int fnBar, ref SCROLLINFO  lpsi,bool fRedraw);  

		/// <summary>
		/// Each DC returned by GetDC must be released with ReleaseDC on the same window.
		/// SetLastError lets a failure be read through Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling=true, 
				 SetLastError=true)]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll", ExactSpelling=true)]
		public static extern int ReleaseDC(IntPtr hWnd,IntPtr hDC);
        
		[DllImport("gdi32")]
		public static extern int BitBlt(IntPtr hDestDC,int x,int y,int nWidth,int nHeight,IntPtr hSrcDC,int xSrc,int  ySrc,int dwRop);  

		/// <summary>
		/// nIndex selects which window value is read or written. SetWindowLong returns the value it
		/// replaced.
		/// </summary>
		[DllImport("User32.dll", CharSet=CharSet.Auto)]
		public static extern int GetWindowLong( IntPtr hwnd,
		  int nIndex );

		[DllImport("User32.dll", CharSet=CharSet.Auto)]
		public static extern int SetWindowLong( IntPtr hwnd,
		  int nIndex, int dwNewLong );
	}
}
