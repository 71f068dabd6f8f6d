/*
 * Checks the services request coroutines against the in-process web service that Ortam starts,
 * running each one to completion with Calistir before reading what it left. Results come back
 * through static fields on services, such as departures, voyageList and seatList, or through the
 * Get...Result methods, so each assertion reads the outcome of the request just run. The static
 * constructor launches the app at the loading scene once. The server keeps its holds and sales
 * between tests in the class, and the booking tests use different voyage keys so one test's holds
 * do not meet another's.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Threading;
using Coachline;
using UnityEngine;
using Xunit;
using static Ortam;

public class ServisTests
{
	/// <summary>
	/// Results land in static fields rather than on this instance, so they outlive the test that
	/// made them.
	/// </summary>
	readonly services serv = new services();

	static ServisTests() { Baslat("loading"); }

	/// <summary>
	/// Runs a coroutine synchronously: each MoveNext advances it, and while the yielded value is an
	/// unfinished WWW the loop sleeps 1 ms. Any other yielded value is passed over at once.
	/// </summary>
	static void Calistir(IEnumerator istek)
	{
		while (istek.MoveNext())
			while (istek.Current is WWW w && !w.isDone)
				Thread.Sleep(1);
	}

	/// <summary>
	/// Starts from tomorrow, so the date is always in the future. If today is Sunday, asking for
	/// Sunday gives the date seven days on.
	/// </summary>
	static string Gun(DayOfWeek gun)
	{
		DateTime t = DateTime.Now.Date.AddDays(1);
		while (t.DayOfWeek != gun) t = t.AddDays(1);
		return generalInfo.DateTimeToStr(t);
	}

	[Fact]
	public void Kalkis_duraklari()
	{
		Calistir(serv.GetDeparturesRequest());
		Assert.Contains(services.departures, d => d.Kod == "1" && d.Adi == "ISTANBUL ESENLER");
		Assert.DoesNotContain(services.departures, d => d.Adi == "BURSA");
	}

	[Fact]
	public void Varis_duraklari_kalkistan_sonrakiler()
	{
		Calistir(serv.GetArrivalsRequest("2"));
		Assert.Equal(new[] { "BOLU", "ANKARA ASTI" }, services.arrivals.Select(a => a.Adi));
	}

	[Fact]
	public void Seferler_gune_gore()
	{
		Calistir(serv.GetVoyageRequest("1", "4", Gun(DayOfWeek.Sunday)));
		services.Voyages v = services.voyageList.First();
		Assert.Equal(new[] { "09:30", "14:00" }, services.voyageList.Select(s => s.saat));
		Assert.Equal("135.00", v.hemenal);
		Assert.Equal("*ISTANBUL ESENLER 09:30*IZMIT 11:00*BOLU 13:00*ANKARA ASTI 15:00", v.Durak);
		// From stop 1 to stop 6 on a Sunday the service lists no voyage, so the list is empty
		// rather than null.
		Calistir(serv.GetVoyageRequest("1", "6", Gun(DayOfWeek.Sunday)));
		Assert.Empty(services.voyageList);
		Calistir(serv.GetVoyageRequest("5", "6", Gun(DayOfWeek.Monday)));
		Assert.Equal("E", services.voyageList.Single().GD);
		Assert.Equal("00:10", services.voyageList.Single().saat);
	}

	[Fact]
	public void Servis_noktalari_ve_servis_yok()
	{
		Calistir(serv.GetCityLineRequest("1", "4", "1-20300101"));
		Assert.Equal(new[] { "11", "12" }, services.cityLineList.Select(c => c.Kodu));
		Calistir(serv.GetCityLineRequest("2", "4", "1-20300101"));
		// From stop 2 the list holds a single entry whose Kodu is null.
		Assert.Null(services.cityLineList.Single().Kodu);
	}

	[Fact]
	public void Koltuk_plani_satilmis_koltuk_ve_yanindaki()
	{
		Calistir(serv.GetSeatsRequest("1", "4", "1-20300102"));
		// Rows are flattened so a seat can be found without knowing its row.
		services.Seats[] koltuk = services.seatList.SelectMany(s => s.rowSeats).ToArray();
		Assert.Equal("00", services.seatList[0].rowSeats[2].kno);
		Assert.Contains(koltuk, k => k.kno == "3" && k.satabilirmi == "0" && k.dolucinsiyet == "Erkek");
		Assert.Contains(koltuk, k => k.kno == "4" && k.satabilirmi == "1" && k.satilabilircinsiyet == "Erkek");
		Assert.Equal("1", services.seatList.Last().rowSeats[2].satabilirmi);
		Calistir(serv.GetSeatsRequest("1", "6", "3-20300107"));
		Assert.Equal("00", services.seatList.Last().rowSeats[2].kno);
	}

	[Fact]
	public void Rezervasyon_tutar_ya_da_nedenini_soyler()
	{
		// A device with a comma decimal separator reads the service's prices the same.
		CultureInfo kultur = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
		// Two seats are booked at once: seats, names, the E*B field and both servisyok fields are
		// split on '*' and line up by position.
		try { Calistir(serv.GetReservationRequest("1", "4", "1-20300103", "10*11", "ALI VELI*AYSE VELI", "E*B", "5321112233", "servisyok*servisyok", "servisyok*servisyok", "123456")); }
		finally { CultureInfo.CurrentCulture = kultur; }
		services.ReservationResult r = serv.GetReservationResult();
		Assert.NotEmpty(r.transactionid);
		Assert.All(r.bilet, b => Assert.Equal("1", b.basarili));
		// The unit price parsed under tr-TR equals the 135.00 read as hemenal for the same route.
		Assert.Equal(135m, r.bilet[0].birimfiyat);
		// Seat 11 is already held by the booking above on the same voyage, so this one fails and
		// its reason names the seat.
		Calistir(serv.GetReservationRequest("1", "4", "1-20300103", "11", "X", "E", "5321112233", "servisyok", "servisyok", "123456"));
		Assert.Equal("0", serv.GetReservationResult().bilet.Single().basarili);
		Assert.Contains("11 numaralı koltuk", serv.GetReservationResult().bilet.Single().aciklama);
	}

	[Fact]
	public void Odeme_banka_reddeder_bilinmeyen_islem_reddedilir_onayla_bilet_uyenin()
	{
		Calistir(serv.GetReservationRequest("1", "4", "1-20300104", "12", "ALI VELI", "E", "5321112233", "servisyok", "servisyok", "10987654321"));
		services.ReservationResult r = serv.GetReservationResult();
		// T0 is no issued transaction id, so the payment is refused before the bank step.
		Calistir(serv.GetPaymentRequest(r.bilet[0].id, "1234567812345678", "0130", "123", "ALI VELI", "T0", "10987654321"));
		Assert.Equal("Gönderilen Transactionid Sistemde Mevcut Değil veya Kolutklar Dolu Olabilir", serv.GetPaymentResult().aciklama);
		Calistir(serv.GetPaymentRequest(r.bilet[0].id, "1234567812345678", "0130", "123", "ALI VELI", r.transactionid, "10987654321"));
		Assert.Equal("BANKADAN ONAY ALINAMADI...", serv.GetPaymentResult().aciklama);
		// BankaOnayi is static, so the finally block puts it back for the tests that follow.
		CoachlineServer.BankaOnayi = true;
		try { Calistir(serv.GetPaymentRequest(r.bilet[0].id, "1234567812345678", "0130", "123", "ALI VELI", r.transactionid, "10987654321")); }
		finally { CoachlineServer.BankaOnayi = false; }
		Assert.Equal("1", serv.GetPaymentResult().sonuc);
		Assert.NotEmpty(serv.GetPaymentResult().pnrnumber);
		// GetTicketsRequest takes the member number from User_menu.lres, so it is set to the one
		// used for payment.
		User_menu.lres = new services.LoginResult { TCKIMLIK = "10987654321" };
		Calistir(serv.GetTicketsRequest());
		Assert.Contains(services.tickets, t => t.Koltuk == "12" && t.AdSoyad == "ALI VELI" && t.Kalkis == "ISTANBUL ESENLER");
	}

	[Fact]
	public void Uye_girisi_dogru_yanlis_bilinmeyen()
	{
		Calistir(serv.GetLoginRequest("12345678901", "1234"));
		Assert.Equal("1", serv.GetLoginResult().SIFREDOGRU);
		Assert.Equal("AHMET YILMAZ", serv.GetLoginResult().ADISOYADI);
		Calistir(serv.GetLoginRequest("12345678901", "yanlis"));
		Assert.Equal("0", serv.GetLoginResult().SIFREDOGRU);
		// An unknown member number gives the same SIFREDOGRU as a wrong password, but with no
		// name.
		Calistir(serv.GetLoginRequest("99999999999", "1234"));
		Assert.Equal("0", serv.GetLoginResult().SIFREDOGRU);
		Assert.Null(serv.GetLoginResult().ADISOYADI);
	}

	[Fact]
	public void Uye_bilgisi_puanlar()
	{
		Calistir(serv.GetUserInfoRequest("12345678901", "1234"));
		Assert.Equal("250", serv.GetUserInfoResult().TOPLAMPUAN);
		Assert.Equal("180", serv.GetUserInfoResult().KULLANILABILIR);
	}

	[Fact]
	public void Istek_sikayet_kaydedilir()
	{
		// Istekler records each form the server receives; the count before shows that exactly one
		// was added.
		int once = Sunucu.Istekler.Count;
		Calistir(serv.GetDemandRequest("12345678901", "Oneri", "a@b.com", "ALI", "05321112233", "Konu", "Açıklama metni"));
		Assert.Equal("0", serv.GetDemandResult().hatakodu);
		Assert.Equal("Açıklama metni", Sunucu.Istekler.Last()["Aciklama"]);
		Assert.Equal(once + 1, Sunucu.Istekler.Count);
	}

	[Fact]
	public void Iller_ve_subeler()
	{
		Calistir(serv.GetCitiesRequest());
		Assert.Contains(services.cities, c => c.kod == "34" && c.adi == "İSTANBUL");
		Calistir(serv.GetBranchesRequest("34", string.Empty, string.Empty));
		Assert.Equal(new[] { "ESENLER OTOGAR", "KADIKOY" }, services.branches.Select(b => b.adi));
		// With an empty city code the branches are looked up by the two coordinates instead.
		Calistir(serv.GetBranchesRequest(string.Empty, "39.93", "32.85"));
		Assert.Equal("ANKARA ASTI", services.branches.First().adi);
	}

	[Fact]
	public void Sozlesme_sayfasi()
	{
		Calistir(serv.GetContractRequest());
		Assert.Contains("Taşıma Sözleşmesi", serv.GetContract().metin);
	}

	[Fact]
	public void Aktivasyon_her_zaman_reddedilir()
	{
		Calistir(serv.GetAuthRequest("abc"));
		Assert.Equal("0", serv.GetAuthResult().DURUM);
		// Activation returns a result other than "0", while the auth check above returns "0".
		Calistir(serv.ActivateApp("abc"));
		Assert.NotEqual("0", serv.GetActivationResult().sonuc);
	}

	[Fact]
	public void Servis_yoksa_mesaj()
	{
		string adres = Environment.GetEnvironmentVariable("WWW_BASE");
		// BosPort returns a port that was just released, so nothing answers there and the request
		// fails.
		Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:" + BosPort());
		try { Calistir(serv.GetCitiesRequest()); }
		finally { Environment.SetEnvironmentVariable("WWW_BASE", adres); }
		// A failed request opens the message window and sets its text; the address is restored
		// before these checks.
		Assert.True(message_win.pencere);
		Assert.Equal("Sunucudan yanıt alınamıyor.", message_win.msg);
	}
}
