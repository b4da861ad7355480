/*
 * Declares three read-write strings: ConnStr, AcceID and TypistID.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    public interface IAdminFrm
    {
        string ConnStr
        {
            get;
            set;
        }
        string AcceID
        {
            get;
            set;
        }

        string TypistID
        {
            get;
            set;
        }
    }
}
