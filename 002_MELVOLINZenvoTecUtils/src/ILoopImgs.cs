/*
 * Declares hooks that take a database connection string, a project ID, per-image data (directory,
 * file name, page and ImageData), a directory range and a command with a data file; results come
 * back as a DataTable.
 */
using System.Data;

namespace MELVOLIN.ZenvoTec.Utils
{
    public interface ILoopImgs
    {
        void Init(string DBConnStr);

        void OnBegin(int projectID);

        void OnLoadImage(string wd, string fileName, string orgPF, ImageData data);

        void OnEnd();

        void OnCommit(int startDir, int endDir);

        void OnCmd(int cmdIdx, string datafile);

        DataTable getResult();
    }
}
