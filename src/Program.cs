/*
 * Backs up the ID3v2.3 frames of each .mp3 file in one directory into an XML file. Each file
 * becomes an mp3file element with one child per frame that CreateFrameElement converts. All these
 * go under an mp3files root, which is saved once, after the loop.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using HundredMilesSoftware.UltraID3Lib;

namespace MP3TagBackup
{
	partial class Program
	{
		static void Main(string[] args)
		{
			try
			{
				// Only the first argument is checked for -?; any other first argument is taken as
				// the output file.
				if (args.Length > 0 && args[0].Equals("-?"))
				{
					Console.WriteLine("Usage:  MP3TagBackup [outputfile] [directory]");
					Console.WriteLine("  Creates an XML file containing the ID3 tags from all .mp3 files in the directory.");
					Console.WriteLine("Default outputfile is mp3tags.xml.  Default directory is the current directory.");

					Console.WriteLine();

					Console.WriteLine("MP3TagBackup uses UltraID3Lib, an MP3 ID3 Tag Editor and MPEG Info Reader Library");
					Console.WriteLine("Copyright 2002 - 2006 Hundred Miles Software (Alex Sample)");
					Console.WriteLine("www.UltraID3Lib.com, www.HundredMilesSoftware.com");

					return;
				}

				string outputFile = args.Length > 0 ? args[0] : "mp3tags.xml";
				string dir = args.Length > 1 ? args[1] : Directory.GetCurrentDirectory();

				// Only the top directory is searched, not subfolders.
				string[] mp3Files = Directory.GetFiles(dir, "*.mp3");
				if (mp3Files.Length == 0)
				{
					Console.WriteLine("No MP3 files found.  (use -? switch for help)");
					return;
				}

				XmlDocument doc = new XmlDocument();
				XmlElement fileListElement = doc.CreateElement("mp3files");

				foreach (string file in mp3Files)
				{
					Console.WriteLine("Reading tags from file " + file);

					XmlElement fileElement = doc.CreateElement("mp3file");
					fileElement.SetAttribute("filename", file);

					UltraID3 ultraID3 = new UltraID3();
					// If any file fails to read, the exception goes to the catch below, and no XML
					// file is saved.
					ultraID3.Read(file);
				
					foreach (ID3Frame frame in ultraID3.ID3v23Tag.Frames)
					{
						XmlElement frameElement = CreateFrameElement(doc, frame);
						// A null result marks a frame that could not be converted; it is logged
						// and skipped.
						if (frameElement != null)
							fileElement.AppendChild(frameElement);
						else
							Console.WriteLine("Unsupported ID3 frame: " + frame);
					}


					fileListElement.AppendChild(fileElement);
				}

				doc.AppendChild(fileListElement);
				doc.Save(outputFile);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception: " + ex.Message);
				Console.WriteLine(ex.StackTrace);
			}
		}

		/// <summary>
		/// Converts the byte array into hex values in a string
		/// </summary>
		private static string GetByteArrayString(byte[] bytes)
		{
			if (bytes.Length == 0)
				return "";

			StringBuilder sb = new StringBuilder();

			foreach (byte b in bytes)
			{
				// Bytes are written as uppercase hex without padding, so {0x0A, 0xFF} gives "A
				// FF".
				sb.Append(b.ToString("X"));
				sb.Append(" ");
			}

			// This drops the trailing space; the empty check above keeps the index from reaching
			// -1.
			sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}
	}
}
