// Stand-in for the coach line's web service: answers the addresses that services.cs asks for,
// on loopback, from data.xml and its own state (holds, sales, tickets, feedback).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Coachline
{
	public class CoachlineServer
	{
		class Koltuk { public string Cinsiyet, Durum, BiletId, Islem, Ad, Servis, Kalkis, Varis; }

		class Sefer
		{
			public string Id, Tarih, Saat, Plaka;
			public XElement Rota, Otobus;
			public List<(string kod, int dakika)> Duraklar;
		}

		/// <summary>
		/// The bank is a billing service: its stand-in declines unless a test's own call sets this.
		/// </summary>
		public static bool BankaOnayi;

		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		readonly XElement data;
		readonly HttpListener listener = new HttpListener();
		readonly object kilit = new object();
		readonly Dictionary<string, Dictionary<string, Koltuk>> koltuklar = new Dictionary<string, Dictionary<string, Koltuk>>();
		readonly Dictionary<string, List<XElement>> biletler = new Dictionary<string, List<XElement>>();
		public readonly List<NameValueCollection> Istekler = new List<NameValueCollection>();
		/// <summary>The path and query of the last request, as a server's log would keep it.</summary>
		public string SonAdres;
		int sayac;

		public CoachlineServer(int port)
		{
			data = XElement.Load(Path.Combine(AppContext.BaseDirectory, "data.xml"));
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			// A member's list starts from the tickets bought before, one element a ticket in the data.
			foreach (XElement u in data.Element("uyeler").Elements())
				biletler[A(u, "no")] = u.Elements("bilet").Select(b => new XElement("Bilet", b.Attributes().Select(a => new XElement(a.Name, a.Value)))).ToList();
		}

		public static CoachlineServer Start(int port)
		{
			CoachlineServer s = new CoachlineServer(port);
			s.listener.Start();
			new Thread(s.Dinle) { IsBackground = true }.Start();
			return s;
		}

		public void Stop() { listener.Close(); }

		public static void Main(string[] args)
		{
			string port = Environment.GetEnvironmentVariable("COACHLINE_PORT") ?? "8085";
			Start(int.Parse(port));
			Console.WriteLine("coachline-server on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		void Dinle()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Cevapla(c));
			}
		}

		void Cevapla(HttpListenerContext c)
		{
			string yol = c.Request.Url.AbsolutePath.Trim('/').Split('/').Last();
			NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
			if (c.Request.HasEntityBody) q.Add(HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd()));
			SonAdres = c.Request.Url.PathAndQuery;
			string govde;
			lock (kilit)
			{
				switch (yol)
				{
					case "Durakxml.php": govde = Liste("Duraklar", KalkisDuraklari().Select(d => DurakEl(d))); break;
					case "VarisDuraklarixml.php": govde = Liste("Duraklar", VarisDuraklari(q["Kalkis"]).Select(d => DurakEl(d))); break;
					case "Seferxml2.php": govde = Liste("Seferler", Seferler(q["Kalkis"], q["Varis"], q["SeferTarih"]).Select(s => SeferEl(s, q["Kalkis"], q["Varis"]))); break;
					case "Servisxml.php": govde = Servisler(q["Kalkis"]); break;
					case "Koltukxml.php": govde = KoltukPlani(q["Seferid"], q["Kalkis"], q["Varis"]); break;
					case "KaydetKontrolxml.php": govde = Rezervasyon(q); break;
					case "Kaydetxml.php": govde = Odeme(q); break;
					case "Uyebilgi.php": govde = Uye(q["UyeNo"], q["Sifre"]); break;
					case "Biletlerimxml.php": govde = Liste("Biletler", biletler.TryGetValue(q["UyeNo"] ?? string.Empty, out List<XElement> b) ? b : new List<XElement>()); break;
					case "IstekSikayetxml.php": govde = IstekSikayet(q); break;
					case "Ilxml.php": govde = Liste("Iller", data.Element("iller").Elements().Select(i => new XElement("Il", new XElement("kod", (string)i.Attribute("kod")), new XElement("adi", (string)i.Attribute("adi"))))); break;
					case "Subelerxml2.php": govde = Liste("Subeler", Subeler(q["Kodu"], q["X"], q["Y"])); break;
					case "sozlesme.htm": govde = data.Element("sozlesme").Value; break;
					// The app's activation check: like a licence server, it always refuses.
					case "MobilOnayKontrol.php": govde = Liste("MobilOnay", new[] { new XElement("Mobil", new XElement("MOBILID", q["MobilId"]), new XElement("DURUM", "0"), new XElement("ACK", "Onaylanmamış")) }); break;
					case "MobilOnayxml.php": govde = Sonuc("MobilOnay", "1", "1", "Mobil onay verilmedi."); break;
					default: govde = null; break;
				}
			}
			byte[] bytes = Encoding.UTF8.GetBytes(govde ?? "Bulunamadı");
			c.Response.StatusCode = govde == null ? 404 : 200;
			c.Response.ContentType = yol.EndsWith(".htm") ? "text/html; charset=utf-8" : "text/xml; charset=utf-8";
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		/// <summary>An empty list is written &lt;X&gt;&lt;/X&gt;: the client skips a root written &lt;X/&gt;.</summary>
		static string Liste(string kok, IEnumerable<XElement> ogeler)
		{
			XElement x = new XElement(kok, ogeler);
			if (!x.HasElements) x.Value = string.Empty;
			return x.ToString(SaveOptions.DisableFormatting);
		}

		static string Sonuc(string kok, string sonuc, string hatakodu, string aciklama)
		{
			return Liste(kok, new[] { new XElement("sonuc", sonuc), new XElement("hatakodu", hatakodu), new XElement("aciklama", aciklama) });
		}

		static string A(XElement e, string ad) { return (string)e.Attribute(ad) ?? string.Empty; }

		XElement Durak(string kod) { return data.Element("duraklar").Elements().FirstOrDefault(d => A(d, "kod") == kod); }

		static XElement DurakEl(XElement d) { return new XElement("Durak", new XElement("kod", A(d, "kod")), new XElement("adi", A(d, "adi"))); }

		static List<(string kod, int dakika)> RotaDuraklari(XElement rota)
		{
			return A(rota, "duraklar").Split(' ').Select(p => p.Split(':')).Select(p => (p[0], int.Parse(p[1]))).ToList();
		}

		IEnumerable<XElement> Rotalar { get { return data.Element("seferler").Elements(); } }

		IEnumerable<XElement> KalkisDuraklari()
		{
			HashSet<string> kodlar = new HashSet<string>(Rotalar.SelectMany(r => RotaDuraklari(r).SkipLast(1).Select(d => d.kod)));
			return data.Element("duraklar").Elements().Where(d => kodlar.Contains(A(d, "kod")));
		}

		IEnumerable<XElement> VarisDuraklari(string kalkis)
		{
			HashSet<string> kodlar = new HashSet<string>();
			foreach (XElement r in Rotalar)
			{
				List<(string kod, int dakika)> d = RotaDuraklari(r);
				int i = d.FindIndex(x => x.kod == kalkis);
				if (i >= 0) kodlar.UnionWith(d.Skip(i + 1).Select(x => x.kod));
			}
			return data.Element("duraklar").Elements().Where(d => kodlar.Contains(A(d, "kod")));
		}

		/// <summary>A voyage is one route on one date; its id is the route id and the date, yyyyMMdd.</summary>
		Sefer SeferBul(string id)
		{
			string[] p = (id ?? string.Empty).Split('-');
			XElement rota = Rotalar.FirstOrDefault(r => A(r, "id") == p[0]);
			if (rota == null || p.Length < 2) return null;
			return new Sefer
			{
				Id = id, Rota = rota, Tarih = p[1], Saat = A(rota, "saat"), Plaka = A(rota, "otobus"), Duraklar = RotaDuraklari(rota),
				Otobus = data.Element("otobusler").Elements().First(o => A(o, "plaka") == A(rota, "otobus")),
			};
		}

		IEnumerable<Sefer> Seferler(string kalkis, string varis, string tarih)
		{
			DateTime gun;
			if (!DateTime.TryParseExact(tarih, "dd-MM-yyyy", Inv, DateTimeStyles.None, out gun)) yield break;
			foreach (XElement r in Rotalar)
			{
				List<(string kod, int dakika)> d = RotaDuraklari(r);
				int i = d.FindIndex(x => x.kod == kalkis), j = d.FindIndex(x => x.kod == varis);
				string gunler = A(r, "gunler");
				if (i < 0 || j <= i || (gunler != string.Empty && !gunler.Split(' ').Contains(((int)gun.DayOfWeek).ToString()))) continue;
				yield return SeferBul(A(r, "id") + "-" + gun.ToString("yyyyMMdd", Inv));
			}
		}

		DateTime Hareket(Sefer s, string durak)
		{
			DateTime bas = DateTime.ParseExact(s.Tarih + s.Saat, "yyyyMMddHH:mm", Inv);
			return bas.AddMinutes(s.Duraklar.First(d => d.kod == durak).dakika);
		}

		/// <summary>The price of a stretch is the route's price in proportion to its minutes.</summary>
		decimal Fiyat(Sefer s, string kalkis, string varis)
		{
			int toplam = s.Duraklar.Last().dakika;
			int dakika = s.Duraklar.First(d => d.kod == varis).dakika - s.Duraklar.First(d => d.kod == kalkis).dakika;
			return Math.Round(decimal.Parse(A(s.Rota, "fiyat"), Inv) * dakika / toplam, 2);
		}

		static string Para(decimal d) { return d.ToString("0.00", Inv); }

		XElement SeferEl(Sefer s, string kalkis, string varis)
		{
			DateTime hareket = Hareket(s, kalkis);
			DateTime gun = DateTime.ParseExact(s.Tarih, "yyyyMMdd", Inv);
			bool ertesi = hareket.Date > gun;
			decimal normal = Fiyat(s, kalkis, varis), internet = Math.Round(normal * 0.9m, 2);
			int i = s.Duraklar.FindIndex(d => d.kod == kalkis), j = s.Duraklar.FindIndex(d => d.kod == varis);
			XElement e = new XElement("Sefer",
				new XElement("id", s.Id),
				new XElement("guzergah", A(Durak(s.Duraklar.First().kod), "adi") + " - " + A(Durak(s.Duraklar.Last().kod), "adi")),
				new XElement("saat", hareket.ToString("HH:mm", Inv)),
				new XElement("plaka", s.Plaka),
				new XElement("normal", Para(normal)),
				new XElement("internet", Para(internet)),
				new XElement("hemenal", Para(internet)),
				new XElement("aktiffiyat", Para(internet)),
				new XElement("ModelAdi", A(s.Otobus, "model")),
				new XElement("MarkaAdi", A(s.Otobus, "marka")),
				new XElement("GD", ertesi ? "E" : "H"),
				new XElement("GDTarih", ertesi ? hareket.ToString("dd.MM.yyyy", Inv) : string.Empty),
				new XElement("GDUyari", ertesi ? "Bu sefer " + hareket.ToString("dd.MM.yyyy HH:mm", Inv) + " tarihinde hareket eder." : string.Empty),
				new XElement("DetayTarih", hareket.ToString("dd.MM.yyyy HH:mm", Inv)),
				new XElement("Durak", string.Concat(s.Duraklar.Skip(i).Take(j - i + 1).Select(d => "*" + A(Durak(d.kod), "adi") + " " + Hareket(s, d.kod).ToString("HH:mm", Inv)))));
			foreach (string ozellik in new[] { "Ekran", "Priz", "LigTv", "BuyukEkran", "Android", "Pamukyol", "Teknobus" })
				e.Add(new XElement(ozellik, A(s.Otobus, ozellik)));
			return e;
		}

		string Servisler(string kalkis)
		{
			List<XElement> s = data.Element("servisler").Elements().Where(x => A(x, "durak") == kalkis)
				.Select(x => new XElement("Servis", new XElement("Kodu", A(x, "kodu")), new XElement("Adi", A(x, "adi")), new XElement("Saat", A(x, "saat")))).ToList();
			// Where the departure has no shuttle, one entry without Kodu says so.
			if (s.Count == 0) s.Add(new XElement("Servis", new XElement("Adi", "Servis yok")));
			return Liste("Servisler", s);
		}

		/// <summary>The seats of a voyage: those sold in the data on every date, then this run's holds and sales.</summary>
		Dictionary<string, Koltuk> Durum(Sefer s)
		{
			Dictionary<string, Koltuk> d;
			if (koltuklar.TryGetValue(s.Id, out d)) return d;
			d = new Dictionary<string, Koltuk>();
			foreach (string[] p in A(s.Rota, "satilmis").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split(':')))
				d[p[0]] = new Koltuk { Cinsiyet = p[1], Durum = "satildi" };
			return koltuklar[s.Id] = d;
		}

		/// <summary>Rows of five cells, "00" for the aisle; the last row may have a middle seat.</summary>
		List<List<string>> Plan(Sefer s)
		{
			int siralar = int.Parse(A(s.Otobus, "sira")), no = 1;
			List<List<string>> plan = new List<List<string>>();
			for (int r = 0; r < siralar; r++)
			{
				bool orta = r == siralar - 1 && A(s.Otobus, "arkaorta") == "1";
				plan.Add(Enumerable.Range(0, 5).Select(k => k == 2 && !orta ? "00" : (no++).ToString()).ToList());
			}
			return plan;
		}

		static string Yan(List<string> sira, int k)
		{
			int y = k == 0 ? 1 : k == 1 ? 0 : k == 3 ? 4 : k == 4 ? 3 : -1;
			return y < 0 ? string.Empty : sira[y];
		}

		string KoltukPlani(string seferId, string kalkis, string varis)
		{
			Sefer s = SeferBul(seferId);
			if (s == null) return Liste("Koltuklar", new XElement[0]);
			Dictionary<string, Koltuk> durum = Durum(s);
			string fiyat = Para(Math.Round(Fiyat(s, kalkis, varis) * 0.9m, 2));
			List<List<string>> plan = Plan(s);
			return Liste("Koltuklar", plan.Select((sira, r) => new XElement("Sira", sira.Select((kno, k) =>
			{
				Koltuk dolu, yan;
				string yankno = kno == "00" ? string.Empty : Yan(sira, k);
				durum.TryGetValue(kno, out dolu);
				durum.TryGetValue(yankno, out yan);
				return new XElement("Koltuk",
					new XElement("sira", r + 1), new XElement("sutun", k + 1), new XElement("kno", kno),
					new XElement("dolucinsiyet", dolu == null ? string.Empty : dolu.Cinsiyet),
					new XElement("satabilirmi", kno == "00" ? string.Empty : dolu == null ? "1" : "0"),
					new XElement("yankno", yankno),
					new XElement("yancinsiyet", yan == null ? string.Empty : yan.Cinsiyet),
					new XElement("satilabilircinsiyet", yan == null ? string.Empty : yan.Cinsiyet),
					new XElement("normal", fiyat), new XElement("internet", fiyat), new XElement("hemenal", fiyat), new XElement("aktiffiyat", fiyat));
			}))));
		}

		/// <summary>Holds all the seats asked for, or none: a seat already sold or held is refused with its reason.</summary>
		string Rezervasyon(NameValueCollection q)
		{
			Sefer s = SeferBul(q["Seferid"]);
			string[] kno = (q["Koltuklar"] ?? string.Empty).Split('*');
			string[] adlar = (q["AdiSoyadi"] ?? string.Empty).Split('*');
			string[] cins = (q["Cinsiyet"] ?? string.Empty).Split('*');
			string[] servis = (q["Servis"] ?? string.Empty).Split('*');
			if (s == null || !Plan(s).SelectMany(x => x).Where(k => k != "00").Contains(kno[0]))
				return Liste("KaydetKontrol", new[] { new XElement("transactionid"), Bilet(string.Empty, kno[0], 0, string.Empty, "0", "1", "Sefer veya koltuk bulunamadı.") });
			Dictionary<string, Koltuk> durum = Durum(s);
			decimal fiyat = Math.Round(Fiyat(s, q["Kalkis"], q["Varis"]) * 0.9m, 2);
			List<string> dolu = kno.Where(k => durum.ContainsKey(k)).ToList();
			if (dolu.Count > 0)
				return Liste("KaydetKontrol", new[] { new XElement("transactionid") }.Concat(dolu.Select(k => Bilet(string.Empty, k, fiyat, string.Empty, "0", "2", k + " numaralı koltuk satılmış veya rezerve edilmiş."))));
			string islem = "T" + (++sayac);
			List<XElement> cevap = new List<XElement> { new XElement("transactionid", islem) };
			for (int i = 0; i < kno.Length; i++)
			{
				string id = "B" + (++sayac);
				string ad = i < adlar.Length ? adlar[i] : string.Empty;
				string servisAdi = data.Element("servisler").Elements().Where(x => i < servis.Length && A(x, "kodu") == servis[i]).Select(x => A(x, "adi")).FirstOrDefault() ?? "Yok";
				durum[kno[i]] = new Koltuk { Cinsiyet = i < cins.Length && cins[i] == "B" ? "Bayan" : "Erkek", Durum = "tutuldu", BiletId = id, Islem = islem, Ad = ad, Servis = servisAdi, Kalkis = q["Kalkis"], Varis = q["Varis"] };
				cevap.Add(Bilet(id, kno[i], fiyat, ad, "1", "0", string.Empty));
			}
			return Liste("KaydetKontrol", cevap);
		}

		static XElement Bilet(string id, string koltuk, decimal fiyat, string ad, string basarili, string hatakodu, string aciklama)
		{
			return new XElement("bilet", new XElement("id", id), new XElement("koltuk", koltuk), new XElement("birimfiyat", Para(fiyat)),
				new XElement("adisoyadi", ad), new XElement("basarili", basarili), new XElement("hatakodu", hatakodu), new XElement("aciklama", aciklama));
		}

		/// <summary>Charges the held tickets that are sent; the bank stand-in decides.</summary>
		string Odeme(NameValueCollection q)
		{
			string[] ids = (q["SeferBiletid"] ?? string.Empty).Split('*');
			List<(string sefer, string kno, Koltuk k)> tutulan = koltuklar.SelectMany(v => v.Value.Select(k => (v.Key, k.Key, k.Value)))
				.Where(x => x.Value.Durum == "tutuldu" && x.Value.Islem == q["TransactionId"] && ids.Contains(x.Value.BiletId)).ToList();
			if (tutulan.Count == 0 || tutulan.Count != ids.Length)
				return Sonuc("Kaydet", "0", "1", "Gönderilen Transactionid Sistemde Mevcut Değil veya Kolutklar Dolu Olabilir");
			if (!BankaOnayi)
				return Sonuc("Kaydet", "0", "2", "BANKADAN ONAY ALINAMADI...");
			string uyeNo = q["UyeNo"] ?? string.Empty;
			if (!biletler.ContainsKey(uyeNo)) biletler[uyeNo] = new List<XElement>();
			foreach ((string seferId, string kno, Koltuk k) in tutulan)
			{
				k.Durum = "satildi";
				Sefer s = SeferBul(seferId);
				DateTime hareket = Hareket(s, k.Kalkis);
				biletler[uyeNo].Add(new XElement("Bilet",
					new XElement("Kalkis", A(Durak(k.Kalkis), "adi")), new XElement("Varis", A(Durak(k.Varis), "adi")),
					new XElement("SeferSaat", hareket.ToString("HH:mm", Inv)), new XElement("SeferTarih", hareket.ToString("dd.MM.yyyy", Inv)),
					new XElement("Koltuk", kno), new XElement("AdSoyad", k.Ad), new XElement("Cinsiyet", k.Cinsiyet),
					new XElement("Tutar", Para(Math.Round(Fiyat(s, k.Kalkis, k.Varis) * 0.9m, 2))),
					new XElement("IslemTarihi", DateTime.Now.ToString("dd.MM.yyyy HH:mm", Inv)), new XElement("Servis", k.Servis), new XElement("Islem", "Satış")));
			}
			return Liste("Kaydet", new[] { new XElement("sonuc", "1"), new XElement("pnrnumber", "PNR" + (++sayac)), new XElement("hatakodu", "0"), new XElement("aciklama", "İşlem başarılı.") });
		}

		/// <summary>A right password gives SIFREDOGRU 1 with the record; a wrong one 0 with the name; an unknown number no record.</summary>
		string Uye(string no, string sifre)
		{
			XElement u = data.Element("uyeler").Elements().FirstOrDefault(x => A(x, "no") == no);
			List<XElement> alanlar = new List<XElement>();
			if (u != null && A(u, "sifre") == sifre)
			{
				int kalan = int.Parse(A(u, "toplampuan")) - int.Parse(A(u, "kullanilan")) - int.Parse(A(u, "bekleyen"));
				alanlar.AddRange(new[] { new XElement("ADISOYADI", A(u, "adisoyadi")), new XElement("CEPTELEFON", A(u, "ceptelefon")), new XElement("EMAIL", A(u, "email")),
					new XElement("TCKIMLIK", A(u, "no")), new XElement("CINSIYETI", A(u, "cinsiyet")), new XElement("TOPLAMPUAN", A(u, "toplampuan")),
					new XElement("KULLANILAN", A(u, "kullanilan")), new XElement("BEKLEYEN", A(u, "bekleyen")), new XElement("KULLANILABILIR", kalan), new XElement("SIFREDOGRU", "1") });
			}
			else
			{
				if (u != null) alanlar.Add(new XElement("ADISOYADI", A(u, "adisoyadi")));
				alanlar.Add(new XElement("SIFREDOGRU", "0"));
				alanlar.Add(new XElement("HATAMSG", "Üye numarası veya şifre hatalı."));
			}
			return Liste("Uyebilgi", new[] { new XElement("Uye", alanlar) });
		}

		string IstekSikayet(NameValueCollection q)
		{
			if (string.IsNullOrEmpty(q["Tur"]) || string.IsNullOrEmpty(q["Aciklama"]))
				return Sonuc("IstekSikayet", "0", "1", "Tür ve açıklama boş olamaz.");
			Istekler.Add(q);
			return Sonuc("IstekSikayet", "1", "0", Istekler.Count + " numaralı kaydınız alındı.");
		}

		IEnumerable<XElement> Subeler(string il, string x, string y)
		{
			IEnumerable<XElement> s = data.Element("subeler").Elements();
			double bx, by;
			if (!string.IsNullOrEmpty(il)) s = s.Where(b => A(b, "il") == il);
			else if (double.TryParse(x, NumberStyles.Float, Inv, out bx) && double.TryParse(y, NumberStyles.Float, Inv, out by))
				s = s.OrderBy(b => Math.Pow(double.Parse(A(b, "mapx"), Inv) - bx, 2) + Math.Pow(double.Parse(A(b, "mapy"), Inv) - by, 2)).Take(3);
			else s = new XElement[0];
			return s.Select(b => new XElement("Sube", new XElement("kod", A(b, "kod")), new XElement("adi", A(b, "adi")), new XElement("adres", A(b, "adres")),
				new XElement("telefon", A(b, "telefon")), new XElement("mapx", A(b, "mapx")), new XElement("mapy", A(b, "mapy")), new XElement("koordinat", A(b, "mapy") + "," + A(b, "mapx"))));
		}
	}
}
