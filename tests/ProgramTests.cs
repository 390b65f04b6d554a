/*
 * Tests call Program.Main by reflection on temporary folders holding hand-built ID3v2 tags and
 * check the XML file and console text it produces. Run swaps Console.Out for a StringWriter and
 * restores it in the finally, even when Main throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Xunit;

public class ProgramTests
{
	/// <summary>
	/// Runs Program.Main as the program starts itself and returns what it printed
	/// </summary>
	private static string Run(params string[] args)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Assembly.Load("MP3TagBackup").GetType("MP3TagBackup.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Writes an ID3v2 tag of the given major version; each frame is its ID and body as Latin-1 text
	/// </summary>
	private static void WriteTag(string file, char version, params string[] frames)
	{
		// Each frame gets a ten-byte header: the ID, three zero bytes plus one byte holding the
		// body length, then two zero flag bytes; "TIT2\0Song One" has a 9-byte body.
		string body = string.Concat(frames.Select(frame => frame.Insert(4, "\0\0\0" + (char)(frame.Length - 4) + "\0\0")));
		// Latin-1 writes each char as one byte, so the tag header is "ID3", the version byte, five
		// zero bytes, then the total frame length.
		File.WriteAllText(file, "ID3" + version + "\0\0\0\0\0" + (char)body.Length + body, Encoding.Latin1);
	}

	[Fact]
	public void BackupWritesTheFramesOfEveryMp3File()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		string v23 = Path.Combine(dir, "a.mp3"), v24 = Path.Combine(dir, "b.mp3"), xml = Path.Combine(dir, "tags.xml");
		// The UTF-16 TPE1 should come back as "Band", the unknown XYZW frame as "1 AB 0", and COMM
		// should be reported as unsupported.
		WriteTag(v23, '\u0003', "TIT2\0Song One", "TPE1\u0001\u00FF\u00FEB\0a\0n\0d\0", "XYZW\u0001\u00AB\0", "COMM\0eng\0hi");
		// A version 4 tag yields an empty mp3file element.
		WriteTag(v24, '\u0004', "TIT2\0Four");
		File.WriteAllText(Path.Combine(dir, "notes.txt"), "");

		string output = Run(xml, dir);

		XElement root = XElement.Load(xml);
		Assert.Equal("mp3files", root.Name);
		// Sorting makes the check independent of the order the files were listed in.
		Assert.Equal(new[]
		{
			$"<mp3file filename=\"{v23}\"><frame id=\"TIT2\">Song One</frame><frame id=\"TPE1\">Band</frame><frame id=\"XYZW\">1 AB 0</frame></mp3file>",
			$"<mp3file filename=\"{v24}\" />"
		}, root.Elements().Select(file => file.ToString(SaveOptions.DisableFormatting)).OrderBy(file => file));
		Assert.Contains("Unsupported ID3 frame: COMM", output);
	}

	[Fact]
	public void HelpPrintsTheUsage()
	{
		Assert.StartsWith("Usage:  MP3TagBackup [outputfile] [directory]", Run("-?"));
	}

	[Fact]
	public void EmptyOrMissingFolderWritesNoFile()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		string xml = Path.Combine(dir, "tags.xml");
		Assert.StartsWith("No MP3 files found.", Run(xml, dir));
		// A missing folder prints "Exception: " rather than throwing.
		Assert.StartsWith("Exception: ", Run(xml, Path.Combine(dir, "missing")));
		Assert.False(File.Exists(xml));
	}
}
