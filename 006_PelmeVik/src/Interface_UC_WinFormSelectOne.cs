/*
 * Lets PC-side code reach the picture UserControl through Get_ucPic.
 */
using System.Windows.Forms;

namespace PelmeVik
{
    /// <summary>
    /// PC端切片选择控件
    /// </summary>
    public interface Interface_UC_WinFormSelectOne
    {
        UserControl Get_ucPic { get; }
    }
}
