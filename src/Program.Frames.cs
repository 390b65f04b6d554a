using System.Xml;
using HundredMilesSoftware.UltraID3Lib;

namespace MP3TagBackup
{
	partial class Program
	{
		/// <summary>
		/// Creates a frame element holding the frame's text, or its bytes in hex; null for an unsupported frame
		/// </summary>
		private static XmlElement CreateFrameElement(XmlDocument doc, ID3Frame frame)
		{
			XmlElement frameElement = doc.CreateElement("frame");
			frameElement.SetAttribute("id", frame.FrameID);

			if (frame is ID3TextFrame)
				frameElement.InnerText = ((ID3TextFrame)frame).Text;
			else if (frame is ID3BinaryFrame)
				frameElement.InnerText = GetByteArrayString(((ID3BinaryFrame)frame).Bytes);
			else
				return null;

			return frameElement;
		}
	}
}
