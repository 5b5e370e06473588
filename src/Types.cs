/*
 * Shared declarations for a custom-drawn window: callback delegates, button and animation enums,
 * and Win32 message, command and structure definitions. Nothing here holds state or runs code, and
 * the structs mirror native layouts so that they can be marshaled.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Brivato.Erp.PushIMSetup
{
    public delegate void ArrowClickHandler(ArrowType direction);
    public delegate void CheckChangedHandler(bool isChecked);

    public enum ArrowType
    {
        Up = 0,
        Down = 1,
    }

    /// <summary>
    /// Each value is a distinct bit, so buttons can be combined with bitwise OR and tested with
    /// AND; for example, Close | Setting gives 9.
    /// </summary>
    public enum BoxButton
    {
        Close = 1,
        Maxium = 2,
        Minum = 4,
        Setting = 8,
        Others = 16,
    }

    /// <summary>
    /// Each value must equal its native Win32 message identifier, or comparisons with a message's
    /// Msg value will not match.
    /// </summary>
    internal enum Win32Messages
    {
        WM_SIZE = 0x0005,
        WM_ACTIVATE = 0x0006,
        WM_PAINT = 0x000f,
        WM_SETCURSOR = 0x0020,
        WM_GETMINMAXINFO = 0x0024,
        WM_WINDOWPOSCHANGED = 0x0047,
        WM_COPYDATA = 0x004A,
        WM_NCCREATE = 0x0081, //创建非客户区    
        WM_NCCALCSIZE = 0x0083,//计算NC区大小  
        WM_NCHITTEST = 0x0084,//测试NC区
        WM_NCPAINT = 0x0085,//绘制NC区   
        WM_NCACTIVATE = 0x0086,//NC区激活  
        WM_NCMOUSEMOVE = 0x00A0,//鼠标在NC区移动   
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCLBUTTONUP = 0x00A2,
        WM_NCLBUTTONDBLCLK = 0x00A3,
        WM_NCRBUTTONDOWN = 0x00A4,//鼠标在NC区右键按下    
        WM_NCRBUTTONUP = 0x00A5,//鼠标在NC区右键抬起
        WM_KEYUP = 0x0101,
        WM_SYSCOMMAND = 0x0112,//系统功能    
        WM_MOUSEMOVE = 0x0200,//鼠标移动消息   
        WM_LBUTTONDOWN = 0x0201,//鼠标左键按下    
        WM_USER = 0x0400,//用户消息    
    }
    /// <summary>
    /// The field order and 32-bit widths match the native RECT, so reordering the fields would
    /// scramble marshaled coordinates.
    /// </summary>
    internal struct RECT
    {
        public Int32 Left;							//最左坐标
        public Int32 Top;							//最上坐标
        public Int32 Right;						//最右坐标
        public Int32 Bottom;					    //最下坐标
    }

    internal struct MARGINS
    {
        public Int32 LeftWidth;
        public Int32 RightWidth;
        public Int32 TopHeight;
        public Int32 BottomHeight;
    }

    /// <summary>
    /// Mirrors the native layout of three rectangles followed by a window-position pointer; the
    /// private pointer field keeps the size and offsets matching.
    /// </summary>
    internal struct NCCALCSIZE_PARAMS
    {
        public RECT rcNewWindow;
        public RECT rcOldWindow;
        public RECT rcClient;
        IntPtr lppos;
    }

    internal enum Win32SystemCommandFlags
    {
        SC_MOVE = 0xF012,
        SC_MINIMIZE = 0xF020,
        SC_MAXIMIZE = 0xF030,
        SC_CLOSE = 0xF060,
        SC_RESTORE = 0xF120,
        SC_CONTEXTHELP = 0xF180,
    }

    /// <summary>
    /// Every value lies above WM_USER (0x0400), outside the range reserved for system messages.
    /// </summary>
    internal enum CustomMessages
    {
        WM_CEF_DRAG_APP = 0x07E8,
        WM_CEF_RESIZE_CLIENT = 0x07E9,
        WM_CEF_EDGE_MOVE = 0x07EA,
        WM_SHOW_SETTING= 0x0BD0,
    }

    internal enum Win32WindowClassStyleFlags
    {
        CS_DROPSHADOW = 0x00020000,
    }

    /// <summary>
    /// These are the Win32 AnimateWindow flags, which combine by OR; for example, AW_SLIDE |
    /// AW_VER_POSITIVE gives 0x00040004.
    /// </summary>
    public enum AnimateFlags
    {
        AW_HOR_POSITIVE = 0x00000001,
        AW_HOR_NEGATIVE = 0x00000002,
        AW_VER_POSITIVE = 0x00000004,
        AW_VER_NEGATIVE = 0x00000008,
        AW_CENTER = 0x00000010,
        AW_HIDE = 0x00010000,
        AW_ACTIVE = 0x00020000,
        AW_SLIDE = 0x00040000,
        AW_BLEND = 0x00080000,
    }

    /// <summary>
    /// nc size struct
    /// </summary>
    internal struct NonClientSizeInfo
    {
        public Size CaptionButtonSize;
        public Size BorderSize;
        public int CaptionHeight;
        public Rectangle CaptionRect;
        public Rectangle Rect;
        public Rectangle ClientRect;
        public int Width;
        public int Height;
    }
}
