/*
 * Tests for the other scenes: the main menu, the guest prompt, member sign-in and saved session,
 * member menus, branches, suggestion forms, the corporate page, member signup, loading states and
 * control layout. Each test starts a scene with Baslat, acts through Dokun, Yaz, Tus or
 * Engine.Command, and checks Engine.Scene, Engine.Controls, Ekran or the text Dokun returns. Tests
 * that change WWW_BASE or DEVICE_LOCATION restore them in finally blocks. Tests needing saved
 * state give Baslat their own temp folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Ortam;

public class EkranTests
{
	/// <summary>
	/// The defaults are the member number and password that log in as AHMET YILMAZ.
	/// </summary>
	static void GirisYap(string no = "12345678901", string sifre = "1234")
	{
		Yaz("user_field", no);
		Yaz("pass_field", sifre);
		Dokun("Giriş");
	}

	[Fact]
	public void Ana_menu_cagri_merkezi_ve_kapatma()
	{
		Baslat("main_menu");
		// Dokun returns the command output, where the call centre button's tel OpenURL must
		// appear.
		Assert.Contains("OpenURL tel://08500000000", Dokun("cagri_merkezi_buton"));
		// escape asks before quitting: İptal removes the prompt, and Tamam quits.
		Tus("escape");
		Gorunur("Uygulamayı Kapat.");
		Dokun("İptal");
		Assert.False(Var("Uygulamayı Kapat."));
		Tus("escape");
		Dokun("Tamam");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void Misafir_uyarisi_tekrar_gosterilmez()
	{
		YeniSunucu();
		Baslat("main_menu");
		Dokun("bilet_al_buton");
		Dokun("Üye Girişi");
		Assert.Equal("user_sign_in", Engine.Scene);
		Dokun("geriSTY");
		Dokun("bilet_al_buton");
		// Ticking toggle before Devam Et stops the guest prompt, so the next bilet_al_buton goes
		// straight to 1_Sefer_sorgula.
		Dokun("toggle");
		Dokun("Devam Et");
		Assert.Equal("1_Sefer_sorgula", Engine.Scene);
		Dokun("geri_buton");
		Dokun("bilet_al_buton");
		Assert.Equal("1_Sefer_sorgula", Engine.Scene);
	}

	[Fact]
	public void Giris_dogru_yanlis_bos_ve_uye_ol()
	{
		Baslat("user_sign_in");
		Assert.Contains("OpenURL https://www.coachline.example/Card-Uye-Ol.php", Dokun("Üye Ol"));
		// With only a password filled in, the form is refused, and the password text must not
		// appear on any control.
		Yaz("pass_field", "gizli");
		Dokun("Giriş");
		Assert.Contains(Engine.Controls, c => c.Text.StartsWith("Lütfen kullanıcı bilgilerini doldurunuz."));
		Assert.DoesNotContain(Engine.Controls, c => c.Text.Contains("gizli"));
		Dokun("pencere_buton");
		GirisYap("12345678901", "yanlis");
		Gorunur("Üyelik Bilgilerinizi Hatalı Girdiniz.\nLütfen Tekrar Deneyiniz.");
		Dokun("pencere_buton");
		GirisYap();
		Assert.Equal("main_menu", Engine.Scene);
		Gorunur("Sn. AHMET YILMAZ");
	}

	[Fact]
	public void Kayitli_oturum_acilista_okunur_ve_cikista_kapanir()
	{
		string klasor = Path.Combine(Path.GetTempPath(), "coachline-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(klasor);
		// A login in this folder saves a session that start_loading then reads back into
		// generalInfo and User_menu.lres.
		Baslat("user_sign_in", klasor);
		GirisYap();
		Baslat("start_loading", klasor);
		Assert.True(generalInfo.uye);
		Assert.Equal("AHMET YILMAZ", User_menu.lres.ADISOYADI);
		Assert.Equal("1234", generalInfo.pass);
		Baslat("user_sign_in", klasor);
		GirisYap();
		// Logging out through sb_buttonSTY and Tamam must bring back the member login button and
		// leave |false at the end of AC_FILE_PATH.
		Dokun("sb_buttonSTY");
		Dokun("Tamam");
		Assert.Equal("uye_girisi_buton", Engine.Controls[1].Style);
		Assert.EndsWith("|false", generalInfo.ReadContents(generalInfo.AC_FILE_PATH));
	}

	[Fact]
	public void Uye_menusu_puanlar_biletler_ve_cikis()
	{
		YeniSunucu();
		Baslat("user_sign_in");
		GirisYap("11223344556", "5678");
		Dokun("uye_menu_buton");
		Assert.Equal("uye_puan_bilet", Engine.Scene);
		Dokun("BİLETLERİM");
		Gorunur("Bilet kaydı bulunamadı.");
		Dokun("pencere_buton");
		Dokun("PUANLARIM");
		Assert.Equal("uye_bilgileri", Engine.Scene);
		Assert.True(Var("5051122334") && Var("MEHMET DEMIR") && Var("40") && Var("25"));
		Dokun("geriSTY");
		Dokun("OTURUMU KAPAT");
		Dokun("Tamam");
		Assert.Equal("main_menu", Engine.Scene);
		Assert.False(generalInfo.uye);
		Assert.EndsWith("|false", generalInfo.ReadContents(generalInfo.AC_FILE_PATH));
	}

	[Fact]
	public void Biletlerim_listesi_ve_detayi()
	{
		YeniSunucu();
		Baslat("user_sign_in");
		GirisYap("10987654321", "abcd");
		Dokun("uye_menu_buton");
		Dokun("BİLETLERİM");
		// Exactly one ticket row must show, with the date, the time with the route, and the seat
		// on three lines.
		Assert.Single(Engine.Controls, c => c.Text.Contains("Koltuk: "));
		Gorunur("25.10.2026\n11:00 IZMIT - ANKARA ASTI\nKoltuk: 21");
		Dokun("btn_sty1");
		Assert.True(Var("25.10.2026 11:00") && Var("AYSE KAYA") && Var("Bayan") && Var("98.18 TL") && Var("Satış"));
		Dokun("TAMAM");
		// escape from biletlerim goes back to uye_puan_bilet.
		Tus("escape");
		Assert.Equal("uye_puan_bilet", Engine.Scene);
	}

	[Fact]
	public void Subeler_il_ve_konuma_gore()
	{
		Baslat("main_menu");
		Dokun("bayilikler_buton");
		// With no location set, both the scene and the nearest-branches button give location
		// messages, and choosing a branch needs a province first.
		Gorunur("Lütfen cihazınızın konum servislerinizi açınız.");
		Dokun("pencere_buton");
		Dokun("Konumunuza En Yakın Şubeler");
		Gorunur("Konus servislerinizden veri alınamıyor.");
		Dokun("pencere_buton");
		Dokun("Şube seçiniz.");
		Gorunur("Lütfen Öncelikle İl Seçimini Yapınız.");
		Dokun("pencere_buton");
		Dokun("İl seçiniz.");
		Dokun("İSTANBUL");
		Dokun("Şube");
		Dokun("KADIKOY");
		Gorunur("Rıhtım Cad. No:12, Kadıköy");
		Assert.Contains("OpenURL tel://02163362020", Dokun("(0216) 336 20 20"));
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", "39.93,32.85");
		try
		{
			Baslat("bayilikler");
			Dokun("Konumunuza En Yakın Şubeler");
		}
		finally { Environment.SetEnvironmentVariable("DEVICE_LOCATION", null); }
		// This runs after DEVICE_LOCATION is cleared, so it checks the window controls built while
		// the variable was set, in the order listed.
		Assert.Equal(new[] { "ANKARA ASTI", "BURSA TERMINAL", "KADIKOY" }, Engine.Controls.Where(c => c.InWindow).Select(c => c.Text));
	}

	/// <summary>
	/// Types into a control by its number through Engine.Command and keeps the output in Ekran.
	/// </summary>
	static void Alan(int no, string yazi) { Ekran = Engine.Command("type " + no + " " + yazi); }

	static void Gonder(string mesaj)
	{
		Dokun("GÖNDER");
		Gorunur(mesaj);
		Dokun("pencere_buton");
	}

	[Fact]
	public void Misafir_oneri_formu_denetimleri_ve_tesekkur()
	{
		Baslat("oneriler");
		Gonder("Lütfen Eksik Bilgileri Tamamlayınız");
		// Fields 3, 5, 7 and 9 take the ID number, name, phone and mail, as the later messages
		// show. Each Gonder after this fixes one error to reach the next one.
		foreach (var (no, yazi) in new[] { (3, "123"), (5, "Ali Veli"), (7, "5321112233"), (9, "ali@ornek.com"), (13, "Konu"), (15, "Mesaj metni") })
			Alan(no, yazi);
		Gonder("TC Kimlik No alanı 11 karakterden oluşmalıdır.");
		Alan(3, "12345678901");
		Alan(7, "53211");
		Gonder("Telefon Numaranızı Eksik Yada Hatalı Girdiniz.");
		Alan(7, "5321112233");
		Gonder("İletim türü seçiniz.");
		Alan(9, "ali@");
		Gonder("Mail adresinizi hatalı girdiniz.\nLütfen kontrol ediniz.");
		Alan(9, "ali@ornek.com");
		Alan(5, "Ali 2");
		Gonder("Adı Soyadı Alanı Alfabetik Karakterlerden Oluşmalıdır.");
		Alan(5, "Ali Veli");
		Dokun("Seçiniz");
		Dokun("Öneri");
		Dokun("GÖNDER");
		Gorunur("TEŞEKKÜRLER\n\nİletişim Formunuz Tarafımıza Ulaştı.\nEn Kısa Sürede Size Dönüş Yapacağız.");
		// The request sends Tur as Oneri without the Turkish letter, and CepTelefon with a leading
		// 0 added.
		Assert.Equal("Oneri", Sunucu.Istekler.Last()["Tur"]);
		Assert.Equal("05321112233", Sunucu.Istekler.Last()["CepTelefon"]);
		Dokun("Tamam");
		Assert.Equal("main_menu", Engine.Scene);
	}

	[Fact]
	public void Uye_oneri_formu()
	{
		Baslat("user_sign_in");
		GirisYap();
		Dokun("oneriler_buton");
		// A member's form asks only for subject and message, and TcKimlikNo is taken from the
		// login.
		Gonder("Tüm alanları doldurun.");
		Yaz("textField_orta", "Konu");
		Yaz("textField_buyuk", "Mesaj metni");
		Gonder("İletim türü seçiniz.");
		Dokun("Seçiniz");
		Dokun("Şikayet");
		Dokun("GÖNDER");
		Assert.Contains(Engine.Controls, c => c.Text.StartsWith("TEŞEKKÜRLER"));
		Assert.Equal("12345678901", Sunucu.Istekler.Last()["TcKimlikNo"]);
		Assert.Equal("Sikayet", Sunucu.Istekler.Last()["Tur"]);
	}

	[Fact]
	public void Kurumsal_sayfadan_geri_ve_escape()
	{
		Baslat("main_menu");
		Dokun("kurumsal_buton");
		Assert.Equal("kurumsal", Engine.Scene);
		Dokun("geriSTY");
		Assert.Equal("main_menu", Engine.Scene);
		Dokun("kurumsal_buton");
		Tus("escape");
		Assert.Equal("main_menu", Engine.Scene);
	}

	[Fact]
	public void Uye_kayit_ekrani()
	{
		Baslat("user_kayit");
		Yaz("UserSTY", "Ali Veli");
		Yaz("MobilSTY", "5321112233");
		// After the code is entered, Devam leads to user_sign_in, and escape from user_kayit does
		// the same.
		Dokun("Mesaj Gönder");
		Gorunur("Cep telefonunuza gelen \n şifreyi girin");
		Yaz("msg_fieldSTY", "123456");
		Dokun("Tamam");
		Dokun("Devam");
		Assert.Equal("user_sign_in", Engine.Scene);
		Baslat("user_kayit");
		Tus("escape");
		Assert.Equal("user_sign_in", Engine.Scene);
	}

	[Fact]
	public void Ana_menu_dugmesi_sorar()
	{
		BiletTests.Arama();
		Dokun("home");
		Gorunur("Ana menüye dönmek istediğinizden emin misiniz ?");
		Dokun("İptal");
		Assert.Equal("1_Sefer_sorgula", Engine.Scene);
		Assert.False(Var("Ana menüye dönmek istediğinizden emin misiniz ?"));
		Dokun("home");
		Dokun("Tamam");
		Assert.Equal("main_menu", Engine.Scene);
	}

	[Fact]
	public void Yukleniyor_ve_servis_yokken_mesaj()
	{
		Baslat("main_menu");
		// Setting loading_win.pencere and then running wait makes the loading text appear.
		loading_win.pencere = true;
		Engine.Command("wait");
		Gorunur("Yükleniyor.");
		Baslat("main_menu");
		string adres = Environment.GetEnvironmentVariable("WWW_BASE");
		Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:" + BosPort());
		try
		{
			Dokun("bayilikler_buton");
			Gorunur("Sunucudan yanıt alınamıyor.");
			// The no-response message must show without the loading text.
			Assert.False(Var("Yükleniyor."));
			Dokun("pencere_buton");
			Dokun("bilet_al_buton");
			Dokun("Devam Et");
		}
		finally { Environment.SetEnvironmentVariable("WWW_BASE", adres); }
		// This is checked after WWW_BASE is restored, so the message comes from the guest search
		// made while it pointed at the unused port.
		Gorunur("Bir hata ile karşılaşıldı. Bağlantınızı kontrol edin.");
	}

	[Fact]
	public void Yukleme_sahnesi()
	{
		Baslat("loading");
		Gorunur("Hello World");
		Assert.Contains(Engine.Controls, c => c.Kind == "texture");
	}

	[Fact]
	public void Boyut_bilesenleri()
	{
		Baslat("main_menu");
		// Each texture is given as x, y, width and height, with x and y at minus half the size.
		// For example, 720 by 1280 sits at -360,-640.
		Assert.Contains("GUITexture arka_plan (-360,-640,720,1280)", Ekran);
		Assert.Contains("GUITexture logo (-303,-151.5,606,303)", Ekran);
		Assert.Contains("GUITexture cagri_merkezi (-181.8,-43.1,363.6,86.2)", Ekran);
		Baslat("start_loading");
		Assert.Contains("GUIText yazi fontSize 18", Ekran);
	}
}
