/*
 * Tests for the ticket flow: search, trip list, seat plan, shuttle step and payment. They are
 * driven through the Ortam helpers and checked on Engine.Scene and Engine.Controls. The builders
 * nest in the order Arama, SeferListesi, KoltukPlani, OdemeEkrani: each calls the one before and
 * asserts the scene it reaches, so a test starts from the deepest stage it needs. A true uye flag
 * logs in with a fixed member number and password instead of going on as a guest. For a member,
 * seat 7 gets no typed name and the phone prompt is skipped. One test stops Sunucu and calls
 * YeniSunucu in a finally block.
 */
using System;
using System.Linq;
using Coachline;
using UnityEngine;
using Xunit;
using static Ortam;

public class BiletTests
{
	/// <summary>
	/// Internal so that EkranTests.Ana_menu_dugmesi_sorar can reuse it. YeniSunucu runs before the
	/// scene starts, and both the member and guest paths must end on 1_Sefer_sorgula.
	/// </summary>
	internal static void Arama(bool uye = false)
	{
		YeniSunucu();
		Baslat("main_menu");
		if (uye)
		{
			Dokun("uye_girisi_buton");
			Yaz("user_field", "12345678901");
			Yaz("pass_field", "1234");
			Dokun("Giriş");
			Dokun("bilet_al_buton");
		}
		else
		{
			Dokun("bilet_al_buton");
			Dokun("Devam Et");
		}
		Assert.Equal("1_Sefer_sorgula", Engine.Scene);
	}

	static void SeferListesi(bool uye = false)
	{
		Arama(uye);
		Dokun("Kalkış Konumunu Seçiniz.");
		Dokun("ISTANBUL ESENLER");
		Dokun("Varış Konumunu Seçiniz.");
		Dokun("ANKARA ASTI");
		Dokun("SORGULA");
		Assert.Equal("2_otobus_listesi", Engine.Scene);
	}

	static void KoltukPlani(bool uye = false)
	{
		SeferListesi(uye);
		Dokun("MERCEDES TRAVEGO");
		Assert.Equal("3_koltuk_secimi", Engine.Scene);
	}

	/// <summary>
	/// A null name types nothing, which is the member case. When a control with text X is present,
	/// it is tapped before the name is typed.
	/// </summary>
	static void Koltuk(string no, string ad)
	{
		Dokun(no);
		if (ad != null && Var("X")) Dokun("X");
		if (ad != null) Yaz("msg_field_STY", ad);
		Dokun("Tamam");
	}

	/// <summary>A guest's seats 7 and 8 reserved with a shuttle for the first, up to the payment screen.</summary>
	static void OdemeEkrani(bool uye = false)
	{
		KoltukPlani(uye);
		Koltuk("7", uye ? null : "Ali Veli");
		Koltuk("8", "Ayse Veli");
		Dokun("DEVAM");
		// The label TAKSIM  (08:15) has two spaces, and the tap text must keep them to match.
		Dokun("Servis seçiniz");
		Dokun("TAKSIM  (08:15)");
		Dokun("Tamam");
		if (!uye)
		{
			// The guest phone has ten digits with no leading 0, the form
			// Misafir_telefon_denetimleri accepts.
			Yaz("msg_fieldSTY", "5321112233");
			Dokun("Tamam");
		}
		Assert.Equal("4_ucretlendirme", Engine.Scene);
	}

	static void FormuDoldur()
	{
		Yaz("textField_buyuk", "1234567812345678");
		Yaz("textField_kucuk", "123");
		// toogleSTY2 is the approval that Odeme_formu_denetimleri shows Satın Al needs before it
		// gets past the contract message.
		Dokun("toogleSTY2");
	}

	[Fact]
	public void Arama_sefer_listesi_ve_eksik_secim_mesajlari()
	{
		Arama();
		// With neither point chosen, SORGULA gives the combined message. Each later step fills in
		// one point, which brings up the single-point messages.
		Dokun("SORGULA");
		Gorunur("Lütfen Kalkış Ve Varış Noktasını Seçiniz.");
		Dokun("Tamam");
		Dokun("Varış Konumunu Seçiniz.");
		Gorunur("Lütfen Kalkış Noktasını Seçiniz.");
		Dokun("Tamam");
		Dokun("Kalkış Konumunu Seçiniz.");
		// Typing gebz filters the list so that GEBZE is the only control whose style starts with
		// liste_satir.
		Yaz("arama_kutusu", "gebz");
		Assert.Equal(new[] { "GEBZE" }, Engine.Controls.Where(c => c.Style.StartsWith("liste_satir")).Select(c => c.Text));
		Dokun("GEBZE");
		Dokun("SORGULA");
		Gorunur("Lütfen Varış Noktasını Seçiniz.");
		Dokun("Tamam");
		Dokun("Varış Konumunu Seçiniz.");
		Dokun("BURSA");
		Gorunur("BURSA");
		// GEBZE to BURSA runs on Mondays, Wednesdays and Fridays only.
		Dokun("tarih_buton");
		// The loop taps the first box with empty text until no box text ends with Pazartesi,
		// Çarşamba or Cuma. This leaves a date on which the query finds no trip.
		while (new[] { "Pazartesi", "Çarşamba", "Cuma" }.Any(g => Engine.Controls.Any(c => c.Style == "box" && c.Text.EndsWith(g))))
			Engine.Command("tap " + Engine.Controls.First(c => c.Style == "box" && c.Text == string.Empty).Number);
		Dokun("Tamam");
		Dokun("SORGULA");
		Gorunur("Seçiminize Uygun Sefer Bulunmamaktadır.");
		Assert.Equal("1_Sefer_sorgula", Engine.Scene);
	}

	[Fact]
	public void Gecmis_tarih_reddedilir()
	{
		Arama();
		Dokun("tarih_buton");
		// The first box text is read before the change, so the test can later check that İptal
		// leaves that date shown.
		string bugun = Engine.Controls.First(c => c.Style == "box").Text;
		// The fourth box with empty text must be a date that Tamam rejects as past.
		Engine.Command("tap " + Engine.Controls.Where(c => c.Style == "box" && c.Text == string.Empty).ElementAt(3).Number);
		Dokun("Tamam");
		Gorunur("Geçmiş Tarihe Dönük İşlem Yapılamaz.");
		Dokun("pencere_buton");
		Dokun("İptal");
		Assert.True(Var(bugun));
	}

	[Fact]
	public void Sefer_detayi_ve_sonraki_gun()
	{
		SeferListesi();
		// The list row shows 09:30, 14:00 and 135.00 TL, and there is no Önceki control on the
		// first day.
		Assert.True(Var("09:30") && Var("14:00") && Var("135.00 TL"));
		Assert.False(Var("Önceki"));
		Dokun("btn_sty1");
		// The detail lists each stop with its time, one per line, and a price of 150.00 TL rather
		// than the list's 135.00 TL.
		Gorunur("ISTANBUL ESENLER 09:30\nIZMIT 11:00\nBOLU 13:00\nANKARA ASTI 15:00");
		Gorunur("150.00 TL");
		Dokun("TAMAM");
		Dokun("sonraki_gun");
		// The date label must equal generalInfo.DateTimeToStr of tomorrow, and once the date has
		// moved a day, Önceki appears.
		Assert.True(Var("Tarih: " + generalInfo.DateTimeToStr(DateTime.Now.Date.AddDays(1))));
		Assert.True(Var("Önceki") && Var("09:30"));
	}

	[Fact]
	public void Koltuk_secimi_cinsiyet_en_fazla_dort_ve_geri_alma()
	{
		KoltukPlani();
		Dokun("4");
		// Seat 4 opens with Bay checked and no unchecked Bayan box, and seat 3 cannot be acted on
		// at all.
		Assert.True(Var("[x]   Bay") && !Var("[ ]   Bayan"));
		Dokun("İptal");
		Dokun("3");
		Gorunur("Seçilen koltuk üzerinde işlem yapamazsınız.");
		Dokun("Tamam");
		// Names are refused in order: first a single word, then a name with a digit. Ayse Veli is
		// then taken with Bayan checked.
		Dokun("13");
		Yaz("msg_field_STY", "Ali");
		Dokun("Tamam");
		Gorunur("Lütfen İşlem Yapmak İstediğiniz Yolcu İsmini Giriniz.");
		Dokun("pencere_buton");
		Yaz("msg_field_STY", "Ali3 Veli");
		Dokun("Tamam");
		Gorunur("Yolcu Adı Alfabetik Karakterlerden Oluşmalıdır.");
		Dokun("pencere_buton");
		Yaz("msg_field_STY", "Ayse Veli");
		Dokun("[ ]   Bayan");
		Dokun("Tamam");
		Dokun("14");
		Assert.True(Var("[x]   Bayan") && !Var("[ ]   Bay"));
		Dokun("İptal");
		// Seats 13, 15, 16 and 17 make four, since 14 was cancelled, so tapping 18 brings up the
		// limit message.
		foreach (string no in new[] { "15", "16", "17" }) Koltuk(no, "Ali Veli");
		Dokun("18");
		Gorunur("Bir seferde en fazla 4 koltuk için işlem yapabilirsiniz.");
		Dokun("pencere_buton");
		// Seat 17 has koltuk_butSTY1 while chosen, and tapping it again changes it to
		// koltuk_butSTY2.
		Assert.Equal("koltuk_butSTY1", Engine.Controls.First(c => c.Text == "17").Style);
		Dokun("17");
		Assert.Equal("koltuk_butSTY2", Engine.Controls.First(c => c.Text == "17").Style);
	}

	[Fact]
	public void Misafir_telefon_denetimleri_ve_odeme_ekrani()
	{
		KoltukPlani();
		Koltuk("7", "Ali Veli");
		Dokun("DEVAM");
		Dokun("Tamam");
		// Each pair is a phone entry and the message it must bring up. pencere_buton is tapped
		// before the next entry.
		foreach (var (numara, mesaj) in new[] { ("", "Telefon Numarası Boş Geçilemez"), ("0532111223", "Telefon Numaranızı Başında 0 Olmadan Giriniz. "),
			("53211", "Telefon Numaranızı Eksik Yada Hatalı Girdiniz."), ("53211a2233", "Telefon Numarası Nümerik Karakterlerden Oluşmalıdır.") })
		{
			Yaz("msg_fieldSTY", numara);
			Dokun("Tamam");
			Assert.True(Var(mesaj), mesaj);
			Dokun("pencere_buton");
		}
		Yaz("msg_fieldSTY", "5321112233");
		Dokun("Tamam");
		Assert.Equal("4_ucretlendirme", Engine.Scene);
		// With one seat, the total is the single 135.00 TL list price.
		Assert.True(Var("Ali Veli") && Var("7") && Var("135.00 TL"));
	}

	[Fact]
	public void Servis_secimi_degistirilebilir()
	{
		KoltukPlani(uye: true);
		Koltuk("19", null);
		Koltuk("23", null);
		Dokun("DEVAM");
		// The second Servis seçiniz control is tapped, which is the pick for seat 23.
		Engine.Command("tap " + Engine.Controls.Where(c => c.Text == "Servis seçiniz").ElementAt(1).Number);
		Dokun("TAKSIM  (08:15)");
		// The first seat is given up: its passenger's shuttle pick stays with the other passenger.
		Dokun("geriSTY");
		Dokun("19");
		Dokun("DEVAM");
		Dokun("TAKSIM  (08:15)");
		Dokun("KADIKOY  (08:00)");
		Dokun("Tamam");
		Assert.Equal("4_ucretlendirme", Engine.Scene);
		// After seat 19 is given up, koltuk_secimi._sel_cl must hold exactly one entry, with Kod
		// 12 and Sira 0.
		Assert.Equal(("12", 0), (koltuk_secimi._sel_cl.Single().Kod, koltuk_secimi._sel_cl.Single().Sira));
	}

	[Fact]
	public void Servisin_reddettigi_koltuk()
	{
		KoltukPlani(uye: true);
		Koltuk("15", null);
		// A separate WWW request for seat 15 on Otobus_listesi.voy_id is sent and waited on before
		// DEVAM. After it, the server must answer that the seat is sold or reserved.
		WWW baska = new WWW(Environment.GetEnvironmentVariable("WWW_BASE") + "/wsm/KaydetKontrolxml.php?Seferid=" + Otobus_listesi.voy_id + "&Kalkis=1&Varis=4&Koltuklar=15&AdiSoyadi=X&Cinsiyet=E");
		while (!baska.isDone) System.Threading.Thread.Sleep(1);
		Dokun("DEVAM");
		Dokun("Tamam");
		Gorunur("15 numaralı koltuk satılmış veya rezerve edilmiş.");
		Assert.Equal("3_koltuk_secimi", Engine.Scene);
		// With no answer for the shuttle points, DEVAM goes on without the shuttle step.
		Sunucu.Stop();
		try
		{
			Baslat("3_koltuk_secimi");
			Dokun("pencere_buton");
			Koltuk("19", "Ali Veli");
			Dokun("DEVAM");
			Assert.Contains(Engine.Controls, c => c.Text.StartsWith("Lütfen Size Ulaşabileceğimiz Bir Numara Giriniz."));
		}
		finally { YeniSunucu(); }
	}

	[Fact]
	public void Odeme_formu_denetimleri()
	{
		OdemeEkrani();
		// Satın Al checks in this order: an empty form, then contract approval, then a short card
		// number, then non-numeric characters.
		Dokun("Satın Al");
		Gorunur("Eksik Bilgi Girdiniz.\nLütfen Bilgilerinizi Kontrol Ediniz");
		Dokun("pencere_buton");
		Yaz("textField_buyuk", "1234567812345678");
		Yaz("textField_kucuk", "123");
		Dokun("Satın Al");
		Gorunur("Lütfen Taşıma Sözleşmesini Onaylayınız.");
		Dokun("pencere_buton");
		Dokun("Sözleşmeyi Okudum Kabul Ediyorum");
		Assert.Contains(Engine.Controls, c => c.Text.StartsWith("TAŞIMA SÖZLEŞMESİ"));
		Dokun("Kapat");
		Dokun("toogleSTY2");
		Yaz("textField_buyuk", "12345678");
		Dokun("Satın Al");
		Gorunur("Kredi Kartı Bilgilerinizi Eksik Girdiniz.");
		Dokun("pencere_buton");
		// The dashed entry containing a letter gets the numeric message, not the short-number one.
		Yaz("textField_buyuk", "1234-5678-1234-567a");
		Dokun("Satın Al");
		Gorunur("Kart No Nümerik Karakterlerden Oluşmalıdır.");
		Dokun("pencere_buton");
		Dokun("soruSTY");
		Gorunur("Güvenlik Kodu ( CCV ) Kredi Kartınızın Arka Yüzünde Bulunan 3 Haneli Numaradır.");
	}

	[Fact]
	public void Son_kullanma_tarihi_gecmis_ay_reddedilir()
	{
		OdemeEkrani();
		// Next month as MM/yy is the expiry control's label, and it is accepted unchanged.
		string tarih = DateTime.Now.AddMonths(1).ToString("MM/yy");
		Dokun(tarih);
		Dokun("Tamam");
		Assert.False(Var("Kartınızın Son Kullanma Tarihi Geçmiştir."));
		Dokun(tarih);
		// Two taps on the third empty date_labelSTY control give an expiry the screen calls past.
		// After the message, the month and four-digit year shown go back to next month's.
		for (int i = 0; i < 2; i++)
			Engine.Command("tap " + Engine.Controls.Where(c => c.Style == "date_labelSTY" && c.Text == string.Empty).ElementAt(2).Number);
		Dokun("Tamam");
		Gorunur("Kartınızın Son Kullanma Tarihi Geçmiştir.");
		Dokun("pencere_buton");
		Assert.True(Var(DateTime.Now.AddMonths(1).ToString("MM")) && Var(DateTime.Now.AddMonths(1).ToString("yyyy")));
	}

	[Fact]
	public void Odeme_banka_reddeder()
	{
		OdemeEkrani();
		// FormuDoldur fills a full card and approves the contract, so the refusal that follows
		// comes from the bank step.
		FormuDoldur();
		Dokun("Satın Al");
		Gorunur("UYARI !\nBankanızdan Onay Alınamadı.\nLütfen Banka Bilgilerinizi Kontrol Ediniz.");
		Assert.Equal("4_ucretlendirme", Engine.Scene);
	}

	[Fact]
	public void Onaylanan_odeme_uyenin_biletlerinde()
	{
		OdemeEkrani(uye: true);
		FormuDoldur();
		CoachlineServer.BankaOnayi = true;
		Dokun("Satın Al");
		// The last address sent to Sunucu must not carry the card number.
		Assert.DoesNotContain("1234567812345678", Sunucu.SonAdres);
		Gorunur(" TEŞEKKÜRLER\n\nBilet İşleminiz Tamamlandı.\nKeyifli Yolculuklar Dileriz.");
		Dokun("Tamam");
		Assert.Equal("main_menu", Engine.Scene);
		Dokun("uye_menu_buton");
		Dokun("BİLETLERİM");
		Assert.Equal("biletlerim", Engine.Scene);
		// After the purchase, three ticket entries must name the route.
		Assert.Equal(3, Engine.Controls.Count(c => c.Text.Contains("ISTANBUL ESENLER - ANKARA ASTI")));
	}

	[Fact]
	public void Koltuk_iptali_yalniz_kalan_bileti_oder()
	{
		OdemeEkrani();
		// Two seats at 135.00 TL make 270.00 TL, and Hayır keeps both seats.
		Gorunur("270.00 TL");
		Dokun("seritSTY");
		Gorunur("7 nolu koltuğa ait bilet iptal edilecek, devam etmek istiyor musunuz?");
		Dokun("Hayır");
		Gorunur("270.00 TL");
		Dokun("seritSTY");
		Dokun("Evet");
		Assert.True(Var("135.00 TL") && !Var("Ali Veli"));
		// Once seat 7 is cancelled, generalInfo.seferbiletid must hold no *.
		Assert.DoesNotContain("*", generalInfo.seferbiletid);
		FormuDoldur();
		CoachlineServer.BankaOnayi = true;
		Dokun("Satın Al");
		Gorunur(" TEŞEKKÜRLER\n\nBilet İşleminiz Tamamlandı.\nKeyifli Yolculuklar Dileriz.");
	}
}
