// Stand-in for UltraID3Lib, which no package registry serves: only the members that
// MP3TagBackup calls, handing the reading of the tag on to TagLibSharp.
using System.Collections.Generic;
using TagLib;
using TagLib.Id3v2;

namespace HundredMilesSoftware.UltraID3Lib
{
	/// <summary>
	/// Reads the ID3v2.3 tag of an MP3 file
	/// </summary>
	public class UltraID3
	{
		public readonly ID3v23Tag ID3v23Tag = new ID3v23Tag();

		/// <summary>
		/// Adds the frames of the file's ID3v2.3 tag, in file order; any other tag adds none
		/// </summary>
		public void Read(string fileName)
		{
			ByteVector data = ByteVector.FromPath(fileName);
			if (!data.StartsWith("ID3") || data[3] != 3)
				return;

			foreach (Frame frame in new TagLib.Id3v2.Tag(data).GetFrames())
			{
				ID3Frame id3Frame;
				if (frame is TextInformationFrame)
					id3Frame = new ID3TextFrame { Text = string.Join("/", ((TextInformationFrame)frame).Text) };
				else if (frame is UnknownFrame)
					id3Frame = new ID3BinaryFrame { Bytes = ((UnknownFrame)frame).Data.Data };
				else
					id3Frame = new ID3Frame();
				id3Frame.FrameID = frame.FrameId.ToString();
				ID3v23Tag.Frames.Add(id3Frame);
			}
		}
	}

	public class ID3v23Tag
	{
		public readonly List<ID3Frame> Frames = new List<ID3Frame>();
	}

	/// <summary>
	/// A frame of an ID3 tag, known by its four-letter ID
	/// </summary>
	public class ID3Frame
	{
		public string FrameID;

		public override string ToString()
		{
			return FrameID;
		}
	}

	public class ID3TextFrame : ID3Frame
	{
		public string Text;
	}

	public class ID3BinaryFrame : ID3Frame
	{
		public byte[] Bytes;
	}
}
