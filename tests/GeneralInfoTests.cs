/*
 * Exercises the static helpers on generalInfo: the letter, digit and e-mail checks, date text and
 * its parse back, Turkish letter folding and title casing, and saving and reading a file.
 */
using System;
using System.IO;
using Xunit;

public class GeneralInfoTests
{
	[Fact]
	public void Metin_sayi_ve_posta_denetimleri()
	{
		Assert.True(generalInfo.CheckIfText("Ayşe Çağlar"));
		// An empty string passes the letter check.
		Assert.True(generalInfo.CheckIfText(string.Empty));
		Assert.False(generalInfo.CheckIfText("Ali3"));
		Assert.True(generalInfo.CheckIfNum("5321234567"));
		Assert.False(generalInfo.CheckIfNum("532-123"));
		Assert.True(generalInfo.CheckIfEmail("ali.veli@ornek.com"));
		// Upper-case letters in the address, a domain without a dot, and a 65-character part
		// before the at sign are each refused.
		Assert.False(generalInfo.CheckIfEmail("Ali@ornek.com"));
		Assert.False(generalInfo.CheckIfEmail("ali@ornek"));
		Assert.False(generalInfo.CheckIfEmail(new string('a', 65) + "@ornek.com"));
	}

	[Fact]
	public void Tarih_metni_geri_okunur()
	{
		DateTime gun = new DateTime(2026, 2, 28);
		Assert.Equal("28-02-2026", generalInfo.DateTimeToStr(gun));
		Assert.Equal(gun, generalInfo.StrToDateTime(generalInfo.DateTimeToStr(gun)));
	}

	[Fact]
	public void Turkce_harfler_ve_baslik_bicimi()
	{
		Assert.Equal("CGSIOU cgsiou", generalInfo.ReplaceTR("ÇĞŞİÖÜ çğşıöü"));
		Assert.Equal("Ankara", generalInfo.ToTitleCase("aNKARA"));
		Assert.Equal(string.Empty, generalInfo.ToTitleCase(string.Empty));
	}

	[Fact]
	public void Hesap_dosyasi_geri_okunur()
	{
		string dosya = Path.GetTempFileName();
		generalInfo.SaveContents("AHMET|532|true|şifre", dosya);
		Assert.Equal("AHMET|532|true|şifre", generalInfo.ReadContents(dosya));
		File.WriteAllText(dosya, "bir\n\niki\n");
		generalInfo.ReadContents2(dosya);
		// ReadContents2 gives nothing back; it leaves the file's lines in metin with the blank
		// line dropped.
		Assert.Equal("bir\niki\n", generalInfo.metin);
	}
}
