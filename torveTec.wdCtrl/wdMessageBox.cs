/*
 * Defines the choices for a message box: which button set it offers, from OK alone to Yes, No and
 * Cancel, and which image it shows, if any.
 */
using System.Drawing;
using System.Windows.Forms;

using torveTec.wdUtils;

namespace torveTec.wdCtrl
{
    #region wdMSGBoxButtons enum
    /// <summary>
    /// wdMSGBox Button sets
    /// </summary>
	public enum wdMsgBoxButtons
	{
		OK,
		OKCancel,
		YesNo,
		YesNoCancel
	}

	#endregion

    #region --- wdMSGBoxImage Types ---

    /// <summary>
    /// wdMSGBox Image
	/// </summary>
	
	public enum wdMsgBoxImage
	{
		None,
        Question,
        Info,
        Sad,
        Error,
        Warning
	}
	
	#endregion

}
