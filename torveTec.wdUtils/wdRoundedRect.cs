using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace torveTec.wdUtils
{
    /// <summary>
    /// 丸める角の種類
    /// </summary>
    [Flags]
    public enum CornerType : int
    {
        /// <summary>
        /// 角は普通の直角
        /// </summary>
        None = 0,

        /// <summary>
        /// 左上の角が丸くなる
        /// </summary>
        TopLeft = 0x0001,

        /// <summary>
        /// 右上の角が丸くなる
        /// </summary>
        TopRight = 0x0002,

        /// <summary>
        /// 上の角が丸くなる
        /// </summary>
        Top = 0x0003,

        /// <summary>
        /// 左下の角が丸くなる
        /// </summary>
        BottomLeft = 0x0004,

        /// <summary>
        /// 右下の角が丸くなる
        /// </summary>
        BottomRight = 0x0008,

        /// <summary>
        /// 底の2つの角が丸くなる
        /// </summary>
        Bottom = 0x000C,

        /// <summary>
        /// 右側の角が丸くなる
        /// </summary>
        Right = 0x000A,

        /// <summary>
        /// 左側の角が丸くなる
        /// </summary>
        Left = 0x0005,

        /// <summary>     
        /// All corners rounded    
        /// </summary>     
        All = 15,
    }

    /// <summary>    
    /// For drawing rounded rectangles    
    /// </summary>    
    public abstract class RoundedRect
    {        /// <summary>         
        ///  Creates rounded rectangle graphics path         
        /// </summary>         
        /// <param name="rect">rectangle boundary</param>         
        /// <param name="cornerRadius">corner radius</param>        
        /// <param name="margin">margin from boundary of rect</param>         
        /// <param name="corners">which corners of rectangle are rounded</param>        
        public static GraphicsPath CreatePath(RectangleF rect, int cornerRadius, int margin, CornerType corners)
        {
            GraphicsPath path = new GraphicsPath();
            float x0 = rect.X + margin;            
            float y0 = rect.Y + margin;            
            float x1 = rect.X + rect.Width - margin;            
            float y1 = rect.Y + rect.Height - margin;             
            // Diameter is twice the radius, e.g. radius 5 gives 10 for each arc's bounding square.
            int diam = cornerRadius << 1;


            // one corner top left                   
            if ((corners & CornerType.TopLeft) != 0)
            {
                // Arcs are added clockwise from 180 degrees, so the corner order top-left,
                // top-right, bottom-right, bottom-left must be kept for the outline to join up.
                path.AddArc(new RectangleF(x0, y0, diam, diam), 180, 90);
            }

            else
            {
                // this is a correction for using the method in RoundedTabControl with text centered                 
                // the text will be centered to the form without a correction                
                path.AddLine(new PointF(x0, y0), new PointF(x0, y0));
            }
            // top line
            if (rect.Width / 2 > x0 + cornerRadius)
            {
                path.AddLine(new PointF(x0 + cornerRadius, y0), new PointF(x1 - cornerRadius, y0));
            }
            // top right corner
            if ((corners & CornerType.TopRight) != 0)
            {
                path.AddArc(new RectangleF(x1 - diam, y0, diam, diam), 270, 90);
            }
            else
            {
                // this is a correction for using the method in RoundedTabControl with text centered                 
                // the text will be centered to the form without a correction                
                path.AddLine(new PointF(x1, y0), new PointF(x1, y0));
            }
            // right line
            path.AddLine(new PointF(x1, y0 + cornerRadius), new PointF(x1, y1 - cornerRadius));

            // bottom right corner             
            if ((corners & CornerType.BottomRight) != 0)
            {
                path.AddArc(new RectangleF(x1 - diam, y1 - diam, diam, diam), 0, 90);
            }

            else
            {
                // this is a correction for using the method in RoundedTabControl with text centered                 
                // the text will be centered to the form without a correction                
                path.AddLine(new PointF(x1, y1), new PointF(x1, y1));
            }

            // bottom left corner            
            if ((corners & CornerType.BottomLeft) != 0)
            {
                path.AddArc(new RectangleF(x0, y1 - diam, diam, diam), 90, 90);
            }
            else
            {
                // this is a correction for using the method in RoundedTabControl with text centered                 
                // the text will be centered to the form without a correction                 
                path.AddLine(new PointF(x0, y1), new PointF(x0, y1));
            }
            // left line
            path.AddLine(new PointF(x0, y1 - cornerRadius), new PointF(x0, y0 + cornerRadius));
            // Closing adds the segment from the end of the left line back to the first point.
            path.CloseFigure();            //画を閉じる             
            return path;
        }

        /// <summary>         
        /// Creates all corners rounded graphics path         
        /// </summary>         
        /// <param name="rect">rectangle boundary</param>         
        /// <param name="cornerRadius">corner radius</param>         
        /// <param name="margin">margin from boundary of rect</param>         
        public static GraphicsPath CreatePath(RectangleF rect, int cornerRadius, int margin)
        {
            // Every corner rounded.
            return CreatePath(rect, cornerRadius, margin, CornerType.All);
        }

        /// <summary>         
        /// Creates all corners rounded graphics path         
        /// </summary>         
        /// <param name="rect">rectangle boundary</param>         
        /// <param name="cornerRadius">corner radius</param>         
        public static GraphicsPath CreatePath(RectangleF rect, int cornerRadius)
        {
            // Default margin of 1 pixel inside the rect.
            return CreatePath(rect, cornerRadius, 1, CornerType.All);
        }

        /// <summary>         
        /// Creates all corners rounded graphics path         
        /// </summary>         
        /// <param name="rect">rectangle boundary</param>         
        /// <param name="cornerRadius">corner radius</param>         
        public static GraphicsPath CreatePath(Rectangle rect, int cornerRadius)
        {
            // Integer rectangle is widened to float and passed on with the same defaults.
            return CreatePath(new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), cornerRadius, 1, CornerType.All);
        }
    }
}
