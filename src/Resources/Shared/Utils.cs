/*
 * Static helpers that derive MD5-based text IDs, write and parse hex strings, and pack Int32
 * values into byte arrays. The GetTextID overloads pass UTF-8 bytes to GetBinaryID, which hashes
 * them and hex-encodes the result. The ref overload first trims and normalizes the text, so
 * different spellings of whitespace and escapes give the same ID.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace GarreLix.Resources.Shared
{
	public class Utils
	{	static private System.Text.RegularExpressions.Regex reg_sp 
		     = new System.Text.RegularExpressions.Regex(@"(?xs-m)(?:\s{2,}|\\t)");

		static private MD5 hash=new MD5CryptoServiceProvider();

		static public string GetTextID(string textfract)
		{	byte[] txtbuf=Encoding.UTF8.GetBytes(textfract);
			byte[] idbuf;
			return GetBinaryID(txtbuf,out idbuf);
		}

		static public string GetRawTextID(string textfract,out byte[] idbuf)
		{	byte[] stxtbuf=Encoding.UTF8.GetBytes(textfract);
			return GetBinaryID(stxtbuf,out idbuf);
		}

		/// <summary>
		/// The trimmed, normalized text is written back through textfract, so the caller sees
		/// exactly what was hashed.
		/// </summary>
		static public string GetTextID(ref string textfract,out byte[] idbuf)
		{	textfract = textfract.Trim(new char[]{' ','\t'});
			textfract=NormalizeText(textfract);
			byte[] stxtbuf=Encoding.UTF8.GetBytes(textfract);
			return GetBinaryID(stxtbuf,out idbuf);
		}

		/// <summary>
		/// Returns the 16-byte digest as 32 lowercase hex digits, and also passes the digest out
		/// through idbuf.
		/// </summary>
		static public string GetBinaryID(byte[] buf, out byte[] idbuf)
		{	hash=new MD5CryptoServiceProvider();
			idbuf=hash.ComputeHash(buf);
			return HexEncode(idbuf);
		}

		/// <summary>
		/// Collapses whitespace runs to one space, then replaces backslash pairs.
		/// Backslash-backslash becomes one backslash, backslash-quote becomes a quote, and
		/// backslash-n becomes CR LF. A preceding backslash-r makes the next backslash-n emit only
		/// LF, so backslash-r backslash-n also ends up as one CR LF. Unknown pairs are left as they
		/// are. The search resumes after the replacement, so a backslash it produced is not
		/// processed again.
		/// </summary>
		static protected string NormalizeText(string txt)
		{	string str=reg_sp.Replace(txt," ");

			int pos=str.IndexOf('\\');
			int crlflen=0;
			while(pos!=-1 && pos < str.Length-1)
			{
				string escrep="";
				switch(str[pos+1])
				{
				case '\\': escrep=@"\"; break;
				case '"' : escrep=@""""; break;
				case 't' : escrep="\t"; break;
				case 'n' : escrep = (crlflen > 0)?"\n":"\r\n"; crlflen=0; break;
				case 'r' : escrep="\r"; crlflen++; break;
				}
				
				if(escrep!="")
				{	str=str.Remove(pos,2);
					str=str.Insert(pos,escrep);
				}
				
				pos=str.IndexOf('\\',pos+(escrep!=""?escrep.Length:2));
			}
			return str;
		}

		static public string HexEncode(byte[] buf)
		{   return HexEncode(buf, 0, buf.Length);
		}

		/// <summary>
		/// Writes each byte as two lowercase hex digits, padding single digits; for example, 0x0A
		/// becomes 0a.
		/// </summary>
		static public string HexEncode(byte[] buf, int offset, int count)
		{	string text="";
			for(int i=offset;i<offset+count; i++)
			{	string hex=buf[i].ToString("x");
				if( hex.Length == 1 ) 
			    	hex="0"+hex;
			    text+=hex;
			}
			return text;
		}

		/// <summary>
		/// Expects an even number of hex digits, and turns each pair into one byte.
		/// </summary>
		static public byte[] HexDecode(string Str)
		{	byte[] arr=new byte[Str.Length/2];
 			for(int i=0; i<Str.Length; i+=2)
 			{
 				string Num=Str.Substring(i,2);
				arr[i/2]= (byte)Int32.Parse(Num, System.Globalization.NumberStyles.HexNumber);
 	   	   	}
			return arr;            
		}

		/// <summary>
		/// Stores the least significant byte first, so 0x01020304 at index 0 yields 04 03 02 01.
		/// Throws when fewer than four bytes remain after atIndex.
		/// </summary>
		static public void StoreInt(int TheInt, byte[] ToArray, int atIndex)
		{	int intsize=sizeof(int);
			if(atIndex+intsize>ToArray.Length)
			{
				throw new Exception("can't access beyond end of array");
	   		}
	   		// The bytes are in reverse order so conversion between 
	   		// (Long)int and byte[] is easier
			for(int i=0;i<intsize;i++)
			{
				byte n=((byte)(TheInt & 0x00FF));
				ToArray[atIndex+i]=n;
				TheInt>>=8;
			}
		}

		/// <summary>
		/// Reads the four bytes from the highest index down, which reverses the order StoreInt
		/// used.
		/// </summary>
		static public int RetrieveInt(byte[] FromArray, int atIndex)
		{	int intsize=sizeof(int);
			if(atIndex+intsize>FromArray.Length)
			{
				throw new Exception("can't access beyond end of array");
	   		}

			// The bytes were in reverse order
			int i=0;
			for(int j=0;j<intsize ;j++)
			{
				byte b=FromArray[atIndex+intsize-j-1];
				i<<=8;
				i|=b;
			}
			return i;
		}

	}
}
