using System;
using System.IO;
using System.Text;

/// <summary>
/// Writes small little endian DICOM files for the tests: preamble, "DICM", the transfer syntax,
/// then data elements with explicit or implicit VRs.
/// </summary>
class DicomWriter
{
	public const string Implicit = "1.2.840.10008.1.2", Explicit = "1.2.840.10008.1.2.1", Jpeg = "1.2.840.10008.1.2.4.50";
	readonly MemoryStream stream = new MemoryStream();
	readonly BinaryWriter writer;
	bool explicitVR = true;

	public DicomWriter(string transferSyntax)
	{
		writer = new BinaryWriter(stream);
		writer.Write(new byte[128]);
		writer.Write(Encoding.ASCII.GetBytes("DICM"));
		Text(0x0002, 0x0010, "UI", transferSyntax);
		explicitVR = transferSyntax != Implicit;
	}

	public DicomWriter Element(int group, int element, string vr, byte[] value)
	{
		Header(group, element, vr, (uint)value.Length);
		writer.Write(value);
		return this;
	}

	void Header(int group, int element, string vr, uint length)
	{
		writer.Write((ushort)group);
		writer.Write((ushort)element);
		if (!explicitVR && group != 2)
		{
			writer.Write(length);
		}
		else if (vr == "OB" || vr == "OW" || vr == "SQ")
		{
			writer.Write(Encoding.ASCII.GetBytes(vr));
			writer.Write((ushort)0);
			writer.Write(length);
		}
		else
		{
			writer.Write(Encoding.ASCII.GetBytes(vr));
			writer.Write((ushort)length);
		}
	}

	public DicomWriter Text(int group, int element, string vr, string text)
	{
		if (text.Length % 2 == 1)
			text += vr == "UI" ? "\0" : " ";
		return Element(group, element, vr, Encoding.ASCII.GetBytes(text));
	}

	public DicomWriter Words(int group, int element, string vr, params ushort[] words)
	{
		byte[] value = new byte[words.Length * 2];
		Buffer.BlockCopy(words, 0, value, 0, value.Length);
		return Element(group, element, vr, value);
	}

	public DicomWriter Image(int rows, int columns, int bits, int samples)
	{
		return Words(0x0028, 0x0002, "US", (ushort)samples).Words(0x0028, 0x0010, "US", (ushort)rows)
			.Words(0x0028, 0x0011, "US", (ushort)columns).Words(0x0028, 0x0100, "US", (ushort)bits);
	}

	/// <summary>A sequence of undefined length holding one item of undefined length.</summary>
	public DicomWriter Sequence(int group, int element, Action<DicomWriter> item)
	{
		Header(group, element, "SQ", 0xFFFFFFFF);
		Delimiter(0xE000, 0xFFFFFFFF);
		item(this);
		Delimiter(0xE00D, 0);
		Delimiter(0xE0DD, 0);
		return this;
	}

	public DicomWriter Encapsulated(params byte[][] fragments)
	{
		Header(0x7FE0, 0x0010, "OB", 0xFFFFFFFF);
		Delimiter(0xE000, 0);
		foreach (byte[] fragment in fragments)
		{
			Delimiter(0xE000, (uint)fragment.Length);
			writer.Write(fragment);
		}
		Delimiter(0xE0DD, 0);
		return this;
	}

	void Delimiter(int element, uint length)
	{
		writer.Write((ushort)0xFFFE);
		writer.Write((ushort)element);
		writer.Write(length);
	}

	public string Save()
	{
		string path = Path.GetTempFileName();
		File.WriteAllBytes(path, stream.ToArray());
		return path;
	}
}
