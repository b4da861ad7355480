/*
 * Saved window position and size for the spreadsheet dialog.
 */
namespace Melvolin.DataInput.Client
{
    public struct FormSize
    {
        public int posX;
        public int posY;
        public int frmWidth;
        public int frmHeight;

    }
}
