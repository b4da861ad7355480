using System.IO;
using System.Text;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// RIFF 音频文件头读取
    /// GetWavInfo reads from the stream's position up to the data chunk's size field; the stream is
    /// left at the first data byte and bInfo holds the HeadSize header bytes.
    /// </summary>
    public class Wav
    {
        /// <summary>
        /// 文件头
        /// </summary>
        public byte[] bInfo;

        public WavInfo GetWavInfo(Stream s)
        {
            WavInfo wf = new WavInfo();
            long start = s.Position;
            BinaryReader br = new BinaryReader(s);
            wf.groupid = Encoding.ASCII.GetString(br.ReadBytes(4));
            wf.filesize = br.ReadUInt32();
            wf.rifftype = Encoding.ASCII.GetString(br.ReadBytes(4));
            wf.chunkid = Encoding.ASCII.GetString(br.ReadBytes(4));
            wf.chunksize = br.ReadUInt32();
            wf.wformattag = br.ReadInt16();
            wf.wchannels = br.ReadUInt16();
            wf.dwsamplespersec = br.ReadUInt32();
            wf.dwavgbytespersec = br.ReadUInt32();
            wf.wblockalign = br.ReadUInt16();
            wf.wbitspersample = br.ReadUInt16();
            s.Seek(wf.chunksize - 16, SeekOrigin.Current);
            // 跳过 data 块之前的其他块
            wf.datachunkid = Encoding.ASCII.GetString(br.ReadBytes(4));
            wf.datasize = br.ReadUInt32();
            while (wf.datachunkid != "data")
            {
                s.Seek(wf.datasize, SeekOrigin.Current);
                wf.datachunkid = Encoding.ASCII.GetString(br.ReadBytes(4));
                wf.datasize = br.ReadUInt32();
            }
            wf.HeadSize = s.Position - start;
            bInfo = new byte[wf.HeadSize];
            s.Seek(start, SeekOrigin.Begin);
            s.Read(bInfo, 0, bInfo.Length);
            return wf;
        }
    }
}
