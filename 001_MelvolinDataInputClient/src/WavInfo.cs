/*
 * Plain struct holding values named after WAVE file header fields; it has no methods, so callers
 * fill and read every field themselves.
 */
namespace Melvolin.DataInput.Client
{
    public struct WavInfo
	{
		public string groupid;

		public string rifftype;

		public long filesize;

		public string chunkid;

		public long chunksize;

		public short wformattag;

		public ushort wchannels;

		public ulong dwsamplespersec;

		public ulong dwavgbytespersec;

		public ushort wblockalign;

		public ushort wbitspersample;

		public string datachunkid;

		public long datasize;

		public long HeadSize;
	}
}
