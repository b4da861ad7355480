/*
 * Declares read-only getters: a sequence number, group and valid flags, a control number and XML
 * text.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    public interface IReg
    {
        int getSeq();

        bool isGroup();

        bool getValid();

        int getCtrlNo();

        string getXmlText();

    }
}
