/*
 * Static state shared across scenes: user identity, the last chosen trip, file paths and scroll
 * speed. It also holds helpers for dd-MM-yyyy date strings, text, number and e-mail input checks,
 * Turkish character handling and simple file reads and writes. DateTimeToStr and StrToDateTime use
 * the same pattern, so a formatted date parses back. SaveContents and ReadContents form a matched
 * pair. ReadContents2 returns nothing and leaves its result in metin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Linq;

public class generalInfo {

	public static bool uye = false;
	public static string kurumId = "YOUR_KURUM_ID";
	public static string kurumPassword = "YOUR_KURUM_PASSWORD";
	
	public static string userId = string.Empty;
	public static string userName = string.Empty;
	public static string son_kalkis = string.Empty;
	public static string son_varis = string.Empty;
	public static string son_sefer_tarihi = string.Empty;
	public static string son_sefer_saati = string.Empty;
	public static decimal son_fiyat=0;
	public static string transactionId = string.Empty;
	public static string seferbiletid = string.Empty;

	public static string FILE_PATH = string.Empty;
	public static string AC_FILE_PATH = string.Empty;
	public static string OS = string.Empty;
	public static string guid = string.Empty;
	
	/// <summary>
	/// Evaluated once when the class is first used. The integer division runs before the float
	/// conversion, e.g. 1080/200 gives 5.
	/// </summary>
	public static float scrollSpeed = Screen.width/200;
	/// <summary>
	/// Letters that CheckIfText accepts besides ASCII letters and space.
	/// </summary>
	public static char[] tr=new char[]{
		'ö',
		'Ö',
		'ü',
		'Ü',
		'ç',
		'Ç',
		'İ',
		'ı',
		'Ğ',
		'ğ',
		'Ş','ş'
	};

	public static string metin = string.Empty;
	public static string pass = string.Empty;
	public static bool dontShowWarning = false;

	/// <summary>
	/// Maps keys to display text that carries Turkish letters.
	/// </summary>
	public static Dictionary<string,string> iletimTuru = new Dictionary<string, string>()
	{
		{"Bilgi","Bilgi"},
		{"Bildirim","Bildirim"},
		{"Oneri","Öneri"},
		{"Sikayet","Şikayet"},
		{"Tesekkur","Teşekkür"},
		{"Spornsorluk","Sponsorluk"},
		{"KayipEsya","Kayıp Eşya"}
	};

	public static string DateTimeToStr(System.DateTime date) {
		// Pads day and month to two digits, so day 5 of month 3 becomes "05-03-" followed by the
		// four-digit year.
		return string.Format("{0:dd-MM-yyyy}",date);
	}
	public static System.DateTime StrToDateTime(string date) {
		// Any other shape of string throws a FormatException.
		return System.DateTime.ParseExact(date,"dd-MM-yyyy",System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An empty string returns true. "Ali Veli" passes, while "Ali2" fails at the digit.
	/// </summary>
	public static bool CheckIfText(string str) {
		bool result = true;
		char[] CharArr = str.ToCharArray();
		
		foreach(char C in CharArr) {
			if(C < 'a' || C > 'z')
				if(C < 'A' || C > 'Z')
				   if(C != ' ' && !tr.Contains(C)) {
						result = false;
					   break;
					}
		}
			return result;
	}
	/// <summary>
	/// An empty string returns true. Signs and decimal points fail.
	/// </summary>
	public static bool CheckIfNum(string str) {
		bool result = true;
		char[] CharArr = str.ToCharArray();
		
		foreach(char C in CharArr) {
			if(C < '0' || C > '9') {
				result = false;
				break;
			}
		}
		return result;
	}
	public static bool CheckIfEmail(string email) {
		return Regex.IsMatch(email, @"\A[a-z0-9]+([-._][a-z0-9]+)*@([a-z0-9]+(-[a-z0-9]+)*\.)+[a-z]{2,4}\z")
			&& Regex.IsMatch(email, @"^(?=.{1,64}@.{4,64}$)(?=.{6,100}$).*");
	}

	public static string ToTitleCase(string stringToConvert) {
		// "aHMET" becomes "Ahmet". An empty string is returned unchanged.
		string comparison = stringToConvert.Length > 0 ? stringToConvert[0].ToString() : string.Empty;
		return stringToConvert.Length > 0 ? comparison.ToUpper() + stringToConvert.Substring(1).ToLower() : stringToConvert;
	}

	public static string ReplaceTR(string str) {
		str = str.Replace("Ç", "C");
		str = str.Replace("Ğ", "G");
		str = str.Replace("Ş", "S");
		str = str.Replace("İ", "I");
		str = str.Replace("Ö", "O");
		str = str.Replace("Ü", "U");
		str = str.Replace("ç", "c");
		str = str.Replace("ğ", "g");
		str = str.Replace("ş", "s");
		str = str.Replace("ı", "i");
		str = str.Replace("ö", "o");
		str = str.Replace("ü", "u");
		return str;
	}

	public static void SaveContents(string text, string newFileName) {
		// FileMode.Create overwrites any existing file. BinaryWriter stores the string with a
		// length prefix, which ReadContents expects.
		using (FileStream inStream = new FileStream(newFileName, FileMode.Create))
		{
			BinaryWriter bin = new BinaryWriter(inStream);
			bin.Write(text);
			inStream.Close();
		}
	}

	public static string ReadContents(string newFileName) {
		string textR;
		using (FileStream outStream = new FileStream(newFileName, FileMode.Open))
		{
			BinaryReader bOut = new BinaryReader(outStream);
			// Reads one length-prefixed string, as written by SaveContents.
			textR = bOut.ReadString();
			outStream.Close();
		}
		return textR;
	}
	
	/// <summary>
	/// Empty lines are dropped and every kept line is appended to metin with '\n'.
	/// </summary>
	public static void ReadContents2(string newFileName) {
		metin = string.Empty;
		string line;
		StreamReader theReader = new StreamReader(newFileName, System.Text.Encoding.Default);
		using(theReader) {
			do {
				line = theReader.ReadLine();
				
				if (line != null)
				{
					if (line.Length > 0) {
						metin += line + '\n';
					}
				}
			} while (line != null);
			theReader.Close();
		}
	}

}
