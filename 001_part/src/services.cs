/*
 * Wraps a set of HTTP endpoints as Unity coroutines. Each one builds a query string from
 * generalInfo's institution credentials and the caller's arguments, waits for the WWW request to
 * finish and parses the XML reply into the nested result classes. Results live in static fields
 * shared by every services instance. A request coroutine clears or nulls its field when it starts
 * and fills or replaces it when parsing ends, and the matching Get method returns that field, so
 * callers must run the coroutine (for example with StartCoroutine) to completion before reading.
 * On a transport error each coroutine waits five seconds, lowers loading_win.pencere and shows
 * int_hata_msg through message_win, adding a second message when the error text is exactly
 * "couldn't connect to host". Most coroutines raise loading_win.pencere at the start, but several
 * do not lower it after a successful parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Instance methods read and write the static result fields below, so two services objects see and
/// overwrite the same lists and results; only int_hata_msg is per instance.
/// </summary>
public class services {

	/// <summary>
	/// Shown by every request coroutine on a transport error, before any more specific message.
	/// </summary>
	public string int_hata_msg = "Lütfen internet bağlantınızı kontrol ediniz.";

	/// <summary>
	/// One child of the departures reply's root; Kod and Adi are copied from child elements named
	/// kod and adi and stay null if those elements are absent.
	/// </summary>
	public class Departures{
		public string Kod { get; set; }
		public string Adi { get; set; }
	}

	/// <summary>
	/// Filled from the arrivals reply the same way Departures is, from kod and adi children.
	/// </summary>
	public class Arrivals{
		public string Kod { get; set; }
		public string Adi { get; set; }
	}

	/// <summary>
	/// One child of the voyage reply's root. Each property is set from the child element of the
	/// same name (v_id from id) as raw text with no number or date parsing, so a missing element
	/// leaves the property null.
	/// </summary>
	public class Voyages{
		public string v_id { get; set; }
		public string guzergah { get; set; }
		public string saat { get; set; }
		public string plaka { get; set; }
		public string model { get; set; }
		public string modelaciklama { get; set; }
		public string modelozellik { get; set; }
		public string normal { get; set; }
		public string internet { get; set; }
		public string hemenal { get; set; }
		public string aktiffiyat { get; set; }
		public string basamak1 { get; set; }
		public string basamak2 { get; set; }
		public string Ekran { get; set; }
		public string Priz { get; set; }
		public string LigTv { get; set; }
		public string BuyukEkran { get; set; }
		public string Android { get; set; }
		public string Pamukyol { get; set; }
		public string Teknobus { get; set; }
		public string StrPamukyol { get; set; }
		public string StrTeknobus { get; set; }
		public string ModelAdi { get; set; }
		public string MarkaAdi { get; set; }
		public string GD { get; set; }
		public string GDTarih { get; set; }
		public string GDUyari { get; set; }
		public string DetayTarih { get; set; }
		public string Durak { get; set; }
	}

	/// <summary>
	/// Filled by GetCityLineRequest from Kodu, Adi and Saat child elements, whose names are
	/// capitalised, unlike the kod and adi used by the stop replies.
	/// </summary>
	public class CityLines{
		public string Kodu { get; set; }
		public string Adi { get; set; }
		public string Saat { get; set; }
	}
	/// <summary>
	/// One row element of the seat reply; rowSeats holds one Seats per child of that row, in
	/// document order.
	/// </summary>
	public class SeatRows{
		public List<services.Seats> rowSeats { get; set; }
	}
	/// <summary>
	/// Fields of one seat, copied as text from same-named grandchildren of the row element; none is
	/// converted to a number here.
	/// </summary>
	public class Seats{

		public string sira{ get; set; }
		public string sutun{ get; set; }
		public string kno{ get; set; }
		public string dolucinsiyet{ get; set; }
		public string satabilirmi{ get; set; }
		public string yankno{ get; set; }
		public string yancinsiyet{ get; set; }
		public string satilabilircinsiyet{ get; set; }
		public string normal{ get; set; }
		public string internet{ get; set; }
		public string hemenal{ get; set; }
		public string aktiffiyat{ get; set; }
	}

	public class Reservations
	{
		public string Name { get; set; }
		public string Gender { get; set; }
		public string AvailableGender { get; set; }
		public string SeatNo { get; set; }
		public string SeatPrice { get; set; }
		public string BiletId { get; set; }
	}

	public class SelectedCityLines
	{
		public string Kod{ get; set; }
		public string Adi{ get; set; }
		public string Saat{ get; set; }
		public int? Sira { get; set; }
	}

	/// <summary>
	/// Built by GetReservationRequest: transactionid comes from a top-level transactionid element,
	/// and bilet holds one ResTickets per top-level bilet element.
	/// </summary>
	public class ReservationResult
	{
		public string transactionid{ get; set; }
		public List<ResTickets> bilet { get; set; }
	}
	public class ResTickets
	{
		public string id{ get; set; }
		public string koltuk{ get; set; }
		/// <summary>
		/// The only numeric field among the parsed results: an empty element gives 0, otherwise the
		/// text is parsed with the invariant culture.
		/// </summary>
		public Decimal birimfiyat{ get; set; }
		public string adisoyadi{ get; set; }
		public string basarili{ get; set; }
		public string hatakodu{ get; set; }
		public string aciklama{ get; set; }
	}
	/// <summary>
	/// Filled from direct children of the payment reply's root; fields with no matching element
	/// stay null.
	/// </summary>
	public class PaymentResult{
		public string sonuc{ get; set; }
		public string pnrnumber{ get; set; }
		public string hatakodu{ get; set; }
		public string aciklama{ get; set; }
		public string reskodu{ get; set; }
		public string restext{ get; set; }
		public string authcode{ get; set; }
	}

	/// <summary>
	/// Filled from the children of the first child of the login reply's root; GetLoginRequest never
	/// sets IsLoggedIn or Pass.
	/// </summary>
	public class LoginResult{
		public string ADISOYADI { get; set; }
		public string CEPTELEFON { get; set; }
		public string EMAIL { get; set; }
		public string TCKIMLIK { get; set; }
		public string CINSIYETI { get; set; }
		public string TOPLAMPUAN { get; set; }
		public string KULLANILAN { get; set; }
		public string BEKLEYEN { get; set; }
		public string KULLANILABILIR { get; set; }
		public string SIFREDOGRU { get; set; }
		public string HATAMSG { get; set; }
		public string IsLoggedIn { get; set; }
		public string Pass { get; set; }
	}

	/// <summary>
	/// Same fields and parsing as LoginResult without Pass; GetUserInfoRequest fills it from the
	/// same endpoint GetLoginRequest uses.
	/// </summary>
	public class UserInfoResult{
		public string ADISOYADI { get; set; }
		public string CEPTELEFON { get; set; }
		public string EMAIL { get; set; }
		public string TCKIMLIK { get; set; }
		public string CINSIYETI { get; set; }
		public string TOPLAMPUAN { get; set; }
		public string KULLANILAN { get; set; }
		public string BEKLEYEN { get; set; }
		public string KULLANILABILIR { get; set; }
		public string SIFREDOGRU { get; set; }
		public string HATAMSG { get; set; }
		public string IsLoggedIn { get; set; }
	}

	/// <summary>
	/// Parsed by GetAuthRequest from the children of the reply root's first child.
	/// </summary>
	public class AuthResult{
		public string MOBILID {get;set;}
		public string DURUM {get;set;}
		public string ACK {get;set;}
	}

	/// <summary>
	/// Shared shape for the activation reply and the feedback reply: sonuc, hatakodu and aciklama
	/// are read from direct children of the root.
	/// </summary>
	public class DemandResult{
		public string sonuc { get; set; }
		public string hatakodu{ get; set; }
		public string aciklama{ get; set; }
	}

	/// <summary>
	/// Filled by GetCitiesRequest from kod and adi children, the same layout as the stop replies.
	/// </summary>
	public class Cities{
		public string kod{ get; set; }
		public string adi{ get; set; }
	}

	/// <summary>
	/// All values stay text, including mapx, mapy and koordinat; no coordinate parsing happens
	/// here.
	/// </summary>
	public class Branches{
		public string kod{ get; set; }
		public string adi{ get; set; }
		public string adres{ get; set; }
		public string telefon{ get; set; }
		public string mapx{ get; set; }
		public string mapy{ get; set; }
		public string koordinat{ get; set; }
	}

	/// <summary>
	/// One entry of the member's ticket list; every field is copied as text from the same-named
	/// child element.
	/// </summary>
	public class Ticket{
		public string Kalkis{ get; set; }
		public string Varis{ get; set; }
		public string SeferSaat{ get; set; }
		public string SeferTarih{ get; set; }
		public string Koltuk{ get; set; }
		public string AdSoyad{ get; set; }
		public string Cinsiyet{ get; set; }
		public string Tutar{ get; set; }
		public string IslemTarihi{ get; set; }
		public string Servis{ get; set; }
		public string Islem{ get; set; }
	}

	/// <summary>
	/// Holds the raw response body of the contract page; it is not parsed as XML.
	/// </summary>
	public class Contract{
		public string metin{ get; set; }
	}

	// ***** Ortak Kullanımda Olan Değişkenler *******
	public static List<Departures> departures = new List<Departures>();
	/// <summary>
	/// These statics are the only channel from the request coroutines to their Get methods. List
	/// fields are cleared in place, so a reference obtained earlier sees the new contents. Result
	/// objects, in contrast, are replaced with new instances after parsing.
	/// </summary>
	public static List<Arrivals> arrivals = new List<Arrivals>();
	public static List<Voyages> voyageList = new List<Voyages>();
	public static List<CityLines> cityLineList = new List<CityLines>();
	public static List<SeatRows> seatList = new List<SeatRows>();
	/// <summary>
	/// Replaced rather than mutated after a successful parse, so a reference held from before the
	/// request keeps the nulled fields set when the next request starts.
	/// </summary>
	public static ReservationResult rResult = new ReservationResult ();
	public static PaymentResult pResult = new PaymentResult ();
	public static LoginResult lResult = new LoginResult ();
	public static UserInfoResult uiResult = new UserInfoResult ();
	/// <summary>
	/// ActivateAppResult and dResult have the same type but are separate objects, written by
	/// ActivateApp and GetDemandRequest respectively.
	/// </summary>
	public static DemandResult ActivateAppResult = new DemandResult ();
	public static AuthResult aResult = new AuthResult ();
	public static DemandResult dResult = new DemandResult ();
	public static List<Cities> cities = new List<Cities>();
	public static List<Branches> branches = new List<Branches>();
	public static List<Ticket> tickets = new List<Ticket>();
	public static Contract cResult = new Contract();
	// ***********************************************
	// *** Durak Servisleri **************************
	// ***********************************************

	public List<Departures> GetDepatures()
	{
		// Returns the shared list itself, not a copy, so it is empty from the moment
		// GetDeparturesRequest first runs until its reply has been parsed.
		return departures;
	}

	public IEnumerator GetDeparturesRequest()
	{
		loading_win.pencere = true;
		// Because the method is an iterator, nothing here runs at the call; the list is cleared on
		// the first MoveNext, so calling the method without running it as a coroutine changes
		// nothing.
		departures.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		// Kodu is inserted unescaped while Adi is escaped, so a name containing spaces or & still
		// arrives as a single query value.
		string kodu = generalInfo.userId;
		string adi = generalInfo.userName;
		string url = "https://www.coachline.example/wsm/Durakxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Kodu=" + kodu +
			"&Adi=" + WWW.EscapeURL (adi);

		WWW request = new WWW (url);
		// Yielding any plain object makes Unity resume the coroutine on the next frame, so this
		// loop checks isDone once per frame.
		while (!request.isDone) {
			yield return string.Empty;
		}
		// A null or empty error means the transfer succeeded, and only then is the body parsed.
		if(request.error != null && request.error != string.Empty)
		{
			// The five-second wait comes before the flag is lowered and the message shown, so
			// after a failure the loading state lasts at least five more seconds.
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			// The generic message is shown first and this one after it for that exact error text;
			// whether the second replaces the first depends on message_win.
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Departures: ");
			XmlDocument xml = new XmlDocument ();
			// Text that is not well-formed XML makes LoadXml throw, which stops the coroutine
			// before the flag is lowered at the end.
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			// IsEmpty is true only for a self-closing root such as <r/>, and then the list stays
			// empty. A root written as an open and close tag with no children reaches the same
			// result through the zero-length loop.
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				// Each child of the root becomes one entry whatever its element name. Inside it,
				// children named kod and adi are copied and other names are ignored, and if a name
				// repeats, the last value wins.
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					Departures dep = new Departures ();
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "kod") {
							dep.Kod = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "adi") {
							dep.Adi = xmlNodeChild [j].InnerText;
						}
					}

					departures.Add (dep);
				}
				Debug.Log ("Count:" + departures.Count);
			}
		}
		loading_win.pencere = false;
	}



	// *** Varış Durakları *****************

	public void ResetArrivals()
	{
		// Empties the shared list in place, so any reference returned earlier by GetArrivals also
		// becomes empty.
		arrivals.Clear ();
	}

	public List<Arrivals> GetArrivals()
	{
		return arrivals;
	}

	/// <summary>
	/// kalkis is inserted unescaped as the departure code, and the query also carries today's date.
	/// </summary>
	public IEnumerator GetArrivalsRequest(string kalkis)
	{
		loading_win.pencere = true;
		arrivals.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		// Date drops the time of day before formatting, so every call made on the same day sends
		// the same Tarih value, in whatever format generalInfo.DateTimeToStr produces.
		string date = generalInfo.DateTimeToStr (System.DateTime.Now.Date);
		string url = "https://www.coachline.example/wsm/VarisDuraklarixml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Kalkis=" + kalkis +
			"&Tarih=" + date;
		
		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Arrivals");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					Arrivals arr = new Arrivals ();
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "kod") {
							arr.Kod = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "adi") {
							arr.Adi = xmlNodeChild [j].InnerText;
						}
					}

					arrivals.Add (arr);
				}
				Debug.Log ("Count:" + arrivals.Count);
			}
		}
		loading_win.pencere = false;
	}

	// ***** Seferler ********

	public List<Voyages> GetVoyages()
	{
		return voyageList;
	}

	/// <summary>
	/// kalkis, varis and seferTarihi are inserted as given, without escaping or any date formatting
	/// here.
	/// </summary>
	public IEnumerator GetVoyageRequest(string kalkis, string varis, string seferTarihi)
	{
		loading_win.pencere = true;
		voyageList.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Seferxml2.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Kalkis=" + kalkis +
			"&Varis=" + varis +
			"&SeferTarih=" + seferTarihi;

		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			// Unlike the stop requests, this error path also sets message_win.pencere before
			// showing the message.
			message_win.pencere = true;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Seferler: ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					Voyages voy = new Voyages ();
					// Each name maps to the property with the same name except id, which goes to
					// v_id. The == comparison is ordinal and case-sensitive, so an element named
					// ekran would not match Ekran.
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "id") {
							voy.v_id = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "guzergah") {
							voy.guzergah = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "saat") {
							voy.saat = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "plaka") {
							voy.plaka = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "model") {
							voy.model = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "modelaciklama") {
							voy.modelaciklama = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "modelozellik") {
							voy.modelozellik = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "normal") {
							voy.normal = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "internet") {
							voy.internet = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "hemenal") {
							voy.hemenal = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "aktiffiyat") {
							voy.aktiffiyat = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "basamak1") {
							voy.basamak1 = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "basamak2") {
							voy.basamak2 = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Ekran") {
							voy.Ekran = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Priz") {
							voy.Priz = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "LigTv") {
							voy.LigTv = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "BuyukEkran") {
							voy.BuyukEkran = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Android") {
							voy.Android = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Pamukyol") {
							voy.Pamukyol = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Teknobus") {
							voy.Teknobus = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "StrPamukyol") {
							voy.StrPamukyol = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "StrTeknobus") {
							voy.StrTeknobus = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "ModelAdi") {
							voy.ModelAdi = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "MarkaAdi") {
							voy.MarkaAdi = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "GD") {
							voy.GD = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "GDTarih") {
							voy.GDTarih = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "GDUyari") {
							voy.GDUyari = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "DetayTarih") {
							voy.DetayTarih = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Durak") {
							voy.Durak = xmlNodeChild [j].InnerText;
						}
					}

					voyageList.Add (voy);
				}
				Debug.Log ("Count:" + voyageList.Count);
				// After a successful parse, loading_win.pencere is lowered here only when no
				// voyage was found. With one or more voyages, or with a self-closing root, this
				// coroutine leaves it raised.
				if(voyageList.Count == 0){
					loading_win.pencere = false;
				}
			}
		}
	}

	// ***** Şehir İçi Hatlar *******

	public List<CityLines> GetCityLines()
	{
		return cityLineList;
	}

	/// <summary>
	/// sefer is sent as Seferid, and kalkis, varis and sefer are all inserted unescaped.
	/// </summary>
	public IEnumerator GetCityLineRequest(string kalkis,string varis,string sefer)
	{
		loading_win.pencere = true;
		cityLineList.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Servisxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Kalkis=" + kalkis +
			"&Varis=" + varis +
			"&Seferid=" + sefer;

		WWW request = new WWW (url);
		// Yielding the WWW object itself makes Unity suspend the coroutine until the download
		// finishes, the same effect as the isDone polling used elsewhere.
		yield return request;
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.pencere = true;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("CityLine ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					CityLines voy = new CityLines ();
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "Kodu") {
							voy.Kodu = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Adi") {
							voy.Adi = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Saat") {
							voy.Saat = xmlNodeChild [j].InnerText;
						}
					}

					cityLineList.Add (voy);
				}
				Debug.Log ("Count:" + cityLineList.Count);
			}
		}
		loading_win.pencere = false;
	}

	// ***** Sefer Koltukları *******

	public List<SeatRows> GetSeats()
	{
		return seatList;
	}

	/// <summary>
	/// The seat query always sends RezYap=0; the other identifiers are inserted unescaped.
	/// </summary>
	public IEnumerator GetSeatsRequest(string kalkis,string varis,string seferId)
	{
		seatList.Clear ();
		loading_win.pencere = true;
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Koltukxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Kalkis=" + kalkis +
			"&Varis=" + varis +
			"&Seferid=" + seferId +
			"&RezYap=0";

		WWW request = new WWW (url);
		while(!request.isDone)
		{
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.pencere = true;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			// From here on this coroutine never lowers loading_win.pencere, so on success the flag
			// stays raised after the seats are stored.
			Debug.Log ("Koltuklar ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				// The reply has three levels under the root: row elements, then seat elements,
				// then the seat's fields. For example,
				// <r><a><b><kno>1</kno></b><b><kno>2</kno></b></a></r> gives one SeatRows whose
				// rowSeats holds seats with kno 1 and 2. Row and seat element names are not
				// checked.
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					SeatRows sr = new SeatRows ();
					sr.rowSeats = new List<Seats> ();

					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;
					for (int j = 0; j < xmlNodeChild.Count; j++) 
					{
						// A fresh Seats is built for each child of the row, so fields absent from
						// that child stay null instead of carrying over from the previous seat.
						Seats s = new Seats ();
						XmlNodeList childsChild=xmlNodeChild [j].ChildNodes;
						for (int m = 0; m < childsChild.Count; m++) {
							if (childsChild [m].Name == "sira") {
								s.sira = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "sutun") {
								s.sutun = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "kno") {
								s.kno = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "dolucinsiyet") {
								s.dolucinsiyet = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "satabilirmi") {
								s.satabilirmi = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "yankno") {
								s.yankno = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "yancinsiyet") {
								s.yancinsiyet = childsChild [m].InnerText ?? string.Empty;
							} else if (childsChild [m].Name == "satilabilircinsiyet") {
								s.satilabilircinsiyet = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "normal") {
								s.normal = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "internet") {
								s.internet = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "hemenal") {
								s.hemenal = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "aktiffiyat") {
								s.aktiffiyat = (childsChild [m].InnerText) ?? string.Empty;
							}
						}
						sr.rowSeats.Add (s);
					}
					seatList.Add (sr);
				}
			}
		}
	}
		
	// ***** Koltuk Rezervasyon Yap *******

	public ReservationResult GetReservationResult()
	{
		return rResult;
	}

	/// <summary>
	/// koltuklar, cinsiyet, uyeno and servis are inserted unescaped, while the name, phone and
	/// service time are escaped.
	/// </summary>
	public IEnumerator GetReservationRequest(string kalkis,string varis,string seferId,string koltuklar,string adisoyadi,
		string cinsiyet,string telefon,string servis,string servissaat,string uyeno)
	{
		loading_win.pencere = true;
		// The shared result is nulled in place first, so a reader of rResult sees null bilet and
		// transactionid until the new object is assigned. After a failure or a self-closing root
		// they stay null.
		rResult.bilet = null;
		rResult.transactionid = null;
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		// Colons are stripped from the service time before escaping, so "14:30" is sent as "1430".
		servissaat = servissaat.Replace(":",string.Empty);
		string url = "https://www.coachline.example/wsm/KaydetKontrolxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Seferid=" + seferId +
			"&Kalkis=" + kalkis +
			"&Varis=" + varis +
			"&Koltuklar=" + koltuklar +
			"&AdiSoyadi=" + WWW.EscapeURL(adisoyadi) +
			"&Cinsiyet=" + cinsiyet +
			"&Telefon=" + WWW.EscapeURL(telefon) +
			"&UyeNo=" + uyeno +
			"&Servis=" + servis +
			"&ServisSaat=" + WWW.EscapeURL(servissaat);

		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("KaydetKontrol ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				// The reply's top level holds one transactionid element and any number of bilet
				// elements; each is matched by name, so their order does not affect which fields
				// get filled.
				ReservationResult rs=new ReservationResult();
				rs.bilet=new List<ResTickets>();
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					if (xmlNode [i].Name == "transactionid") 
					{
						rs.transactionid = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "bilet"){
						// Each bilet element becomes one ResTickets, so a reply with three bilet
						// elements gives a list of three in reply order.
						XmlNodeList childsChild=xmlNode[i].ChildNodes;
						ResTickets s = new ResTickets ();
						for (int m = 0; m < childsChild.Count; m++) {
							if (childsChild [m].Name == "id") {
								s.id = (childsChild [m].InnerText) ?? string.Empty;
								Debug.Log ("BiletID:" + s.id);
							} else if (childsChild [m].Name == "koltuk") {
								s.koltuk = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "birimfiyat") {
								// With the invariant culture the dot is the decimal separator, so
								// "120.50" becomes 120.50m. Text that is not a number throws
								// FormatException, which ends the coroutine before rResult is
								// replaced.
								s.birimfiyat = childsChild [m].InnerText == string.Empty ? 0 : Convert.ToDecimal(childsChild [m].InnerText, System.Globalization.CultureInfo.InvariantCulture);
							} else if (childsChild [m].Name == "adisoyadi") {
								s.adisoyadi = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "basarili") {
								s.basarili = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "hatakodu") {
								s.hatakodu = (childsChild [m].InnerText) ?? string.Empty;
							} else if (childsChild [m].Name == "aciklama") {
								s.aciklama = (childsChild [m].InnerText) ?? string.Empty;
							}
						}
						rs.bilet.Add (s);
						// Logs the transaction id read so far, which is still null if the
						// transactionid element comes after this bilet element.
						Debug.Log ("TransactionID:" + rs.transactionid);
					}	
				}
				// Assigned only after every ticket is parsed, so rResult switches from the nulled
				// object to the complete one in one step; this coroutine does not lower
				// loading_win.pencere afterwards.
				rResult = rs;
			}
		}
	}

	// **** Rezervasyon Ödeme
	public PaymentResult GetPaymentResult()
	{
		return pResult;
	}

	/// <summary>
	/// seferbiletid and transactionid go unescaped into the query and uyeno is escaped; the card
	/// details travel separately in the form.
	/// </summary>
	public IEnumerator GetPaymentRequest(string seferbiletid,string kartno,string sktarih,string cvc, string kartadi,
		string transactionid,string uyeno)
	{
		loading_win.pencere = true;
		// Only sonuc is nulled before the request, so the other fields of the previous pResult
		// stay readable until the new object replaces it.
		pResult.sonuc = null;
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Kaydetxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&SeferBiletid=" + seferbiletid +
			"&UyeNo=" + WWW.EscapeURL(uyeno) +
			"&TransactionId=" + transactionid;
		// Card data goes in the POST body, not in the address that servers and proxies log.
		WWWForm kart = new WWWForm ();
		kart.AddField ("Kartno", kartno);
		kart.AddField ("SKTarih", sktarih);
		kart.AddField ("Cvc", cvc);
		kart.AddField ("KartAdi", kartadi);

		// Passing a WWWForm makes WWW send a POST with the form fields as its body, while the
		// query string still carries the identifiers.
		WWW request = new WWW (url, kart);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Payment");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				PaymentResult rs=new PaymentResult();
				// The fields here are direct children of the root, unlike the login reply, which
				// nests them one level deeper.
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					if (xmlNode [i].Name == "sonuc") {
						rs.sonuc = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "pnrnumber") {
						rs.pnrnumber = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "hatakodu") {
						rs.hatakodu = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "aciklama") {
						rs.aciklama = xmlNode [i].InnerText;
						Debug.Log ("Açıklama:" + rs.aciklama);
					} else if (xmlNode [i].Name == "reskodu") {
						rs.reskodu = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "restext") {
						rs.restext = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "authcode") {
						rs.authcode = xmlNode [i].InnerText;
					}
				}
				// Replaced as a whole object. After a failure or a self-closing root,
				// pResult.sonuc stays null, the only field this call resets.
				pResult = rs;
			}
		}
		loading_win.pencere = false;
	}

	// *** Login 

	public LoginResult GetLoginResult()
	{
		return lResult;
	}

	/// <summary>
	/// Both uyeno and password are escaped before they go into the query.
	/// </summary>
	public IEnumerator GetLoginRequest(string uyeno,string password)
	{
		loading_win.pencere = true;
		// Every field except Pass is nulled on the current lResult object. Because lResult is
		// later replaced rather than updated, these nulls stay on any reference taken before the
		// request.
		lResult.ADISOYADI = null;
		lResult.BEKLEYEN = null;
		lResult.CEPTELEFON = null;
		lResult.CINSIYETI = null;
		lResult.EMAIL = null;
		lResult.HATAMSG = null;
		lResult.IsLoggedIn = null;
		lResult.KULLANILABILIR = null;
		lResult.KULLANILAN = null;
		lResult.SIFREDOGRU = null;
		lResult.TCKIMLIK = null;
		lResult.TOPLAMPUAN = null;
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Uyebilgi.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&UyeNo=" + WWW.EscapeURL(uyeno) +
			"&Sifre=" + WWW.EscapeURL(password);

		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Login ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNodeG = loadedXml.ChildNodes;
				// The member fields sit under the root's first child. A root with no children at
				// all makes xmlNodeG[0] null, so the ChildNodes access throws.
				XmlNodeList xmlNode = xmlNodeG [0].ChildNodes;
				LoginResult rs=new LoginResult();
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					if (xmlNode [i].Name == "ADISOYADI") 
					{
						rs.ADISOYADI = xmlNode [i].InnerText;
						Debug.Log ("Ad:" + rs.ADISOYADI);
					}
					else if (xmlNode [i].Name == "CEPTELEFON") {
						rs.CEPTELEFON = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "EMAIL") {
						rs.EMAIL = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "TCKIMLIK") {
						rs.TCKIMLIK = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "CINSIYETI") {
						rs.CINSIYETI = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "TOPLAMPUAN") {
						rs.TOPLAMPUAN = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "KULLANILAN") {
						rs.KULLANILAN = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "BEKLEYEN") {
						rs.BEKLEYEN = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "KULLANILABILIR") {
						rs.KULLANILABILIR = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "SIFREDOGRU") {
						rs.SIFREDOGRU = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "HATAMSG") {
						rs.HATAMSG = xmlNode [i].InnerText;
					}
				}

				// The new object replaces lResult with IsLoggedIn and Pass left null, and this
				// coroutine leaves loading_win.pencere raised.
				lResult = rs;
			}
		}
	}

	// *** User Info 

	public UserInfoResult GetUserInfoResult()
	{
		return uiResult;
	}

	/// <summary>
	/// Calls the same endpoint with the same parameters as GetLoginRequest, but stores into
	/// uiResult and lowers loading_win.pencere when done.
	/// </summary>
	public IEnumerator GetUserInfoRequest(string uyeno,string password)
	{
		loading_win.pencere = true;
		uiResult.ADISOYADI = null;
		uiResult.BEKLEYEN = null;
		uiResult.CEPTELEFON = null;
		uiResult.CINSIYETI = null;
		uiResult.EMAIL = null;
		uiResult.HATAMSG = null;
		uiResult.IsLoggedIn = null;
		uiResult.KULLANILABILIR = null;
		uiResult.KULLANILAN = null;
		uiResult.SIFREDOGRU = null;
		uiResult.TCKIMLIK = null;
		uiResult.TOPLAMPUAN = null;
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Uyebilgi.php?KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&UyeNo=" + WWW.EscapeURL(uyeno) +
			"&Sifre=" + WWW.EscapeURL(password);

		WWW request = new WWW (url);
		yield return request;
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Login ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNodeG = loadedXml.ChildNodes;
				// As in GetLoginRequest, the fields are read from the root's first child.
				XmlNodeList xmlNode = xmlNodeG [0].ChildNodes;
				UserInfoResult rs=new UserInfoResult();
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					if (xmlNode [i].Name == "ADISOYADI") 
					{
						rs.ADISOYADI = xmlNode [i].InnerText;
						Debug.Log ("Ad:" + rs.ADISOYADI);
					}
					else if (xmlNode [i].Name == "CEPTELEFON") {
						rs.CEPTELEFON = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "EMAIL") {
						rs.EMAIL = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "TCKIMLIK") {
						rs.TCKIMLIK = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "CINSIYETI") {
						rs.CINSIYETI = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "TOPLAMPUAN") {
						rs.TOPLAMPUAN = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "KULLANILAN") {
						rs.KULLANILAN = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "BEKLEYEN") {
						rs.BEKLEYEN = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "KULLANILABILIR") {
						rs.KULLANILABILIR = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "SIFREDOGRU") {
						rs.SIFREDOGRU = xmlNode [i].InnerText;
					}
					else if (xmlNode [i].Name == "HATAMSG") {
						rs.HATAMSG = xmlNode [i].InnerText;
					}
				}

				uiResult = rs;
			}
		}
		loading_win.pencere = false;
	}

	// *** Uygulama Aktivasyon 

	public DemandResult GetActivationResult()
	{
		return ActivateAppResult;
	}

	// *** Uygulama aktifleştirme isteği
	public IEnumerator ActivateApp(string guid)
	{
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://coachline.example/wsm/MobilOnayxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + WWW.EscapeURL(k_pass)+
			"&MobilId=" + WWW.EscapeURL(guid) +
			"&MobilTanim=" + generalInfo.OS;

		WWW request = new WWW (url);
		yield return request;
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Activation Result:" + request.text);
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				DemandResult rs=new DemandResult();
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					if (xmlNode [i].Name == "sonuc") {
						rs.sonuc = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "hatakodu") {
						rs.hatakodu = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "aciklama") {
						rs.aciklama = xmlNode [i].InnerText;
					}
				}
				// ActivateAppResult is replaced only when the root has content; otherwise the
				// previous result remains, which at first is a DemandResult with every field null.
				ActivateAppResult = rs;
			}
		}
		loading_win.pencere = false;
	}

	// *** Uygulama Aktifleştirildimi ?
	public AuthResult GetAuthResult()
	{
		return aResult;
	}
	/// <summary>
	/// Sends only the guid, unescaped, with no institution credentials, and does not raise
	/// loading_win.pencere before the request.
	/// </summary>
	public IEnumerator GetAuthRequest(string guid)
	{
		Debug.Log ("Guid : " + guid);

		string url="https://www.coachline.example/wsm/MobilOnayKontrol.php?MobilId=" + guid;
		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			if (request != null) {
				Debug.Log ("XML Başlıyor: ");
				Debug.Log ("XML text :" + request.text);
				XmlDocument xml = new XmlDocument ();
				xml.LoadXml (request.text);
				XmlElement loadedXml = xml.DocumentElement;
				if (!loadedXml.IsEmpty) {
					XmlNodeList xmlNodeG = loadedXml.ChildNodes;
					// As in the login reply, the fields are read from the root's first child, so a
					// root with no children makes this access throw.
					XmlNodeList xmlNode = xmlNodeG [0].ChildNodes;
					AuthResult rs=new AuthResult();
					for (int i = 0; i < xmlNode.Count; i++) {
						if (xmlNode [i].Name == "MOBILID") {
							rs.MOBILID = xmlNode [i].InnerText;
						} else if (xmlNode [i].Name == "DURUM") {
							rs.DURUM = xmlNode [i].InnerText;
						} else if (xmlNode [i].Name == "ACK") {
							rs.ACK = xmlNode [i].InnerText;
						}
					}
					aResult = rs;
				}
			}
		}
		loading_win.pencere = false;
	}

	// *** İstek & Şikayet Gönder

	public DemandResult GetDemandResult()
	{
		return dResult;
	}
	/// <summary>
	/// Every free-text field is escaped, while tckn and tur are inserted as given.
	/// </summary>
	public IEnumerator GetDemandRequest(string tckn,string tur,string mail,string ad,string gsm,
		string konu,string aciklama)
	{
		loading_win.pencere = true;
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url= "https://www.coachline.example/wsm/IstekSikayetxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + WWW.EscapeURL(k_pass) +
			"&TcKimlikNo=" + tckn +
			"&Tur=" + tur +
			"&EMail=" + WWW.EscapeURL(mail) +
			"&AdiSoyadi=" + WWW.EscapeURL(ad) +
			"&CepTelefon=" + WWW.EscapeURL(gsm) +
			"&Konu=" + WWW.EscapeURL(konu) +
			"&Aciklama=" + WWW.EscapeURL(aciklama);
		WWW request = new WWW (url);
		yield return request;
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Send Comment ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				DemandResult rs=new DemandResult();
				for (int i = 0; i < xmlNode.Count; i++) 
				{
					if (xmlNode [i].Name == "sonuc") {
						rs.sonuc = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "hatakodu") {
						rs.hatakodu = xmlNode [i].InnerText;
					} else if (xmlNode [i].Name == "aciklama") {
						rs.aciklama = xmlNode [i].InnerText;
						Debug.Log ("Açıklama:" + rs.aciklama);
					}
				}
				// dResult is never reset before the request, so after a failed request it still
				// holds the previous reply.
				dResult = rs;
			}
		}
		loading_win.pencere = false;
	}

	// *** Şehirler 

	public List<Cities> GetCities()
	{
		return cities;
	}

	/// <summary>
	/// Sends only the institution credentials, and the reply is parsed like the stop lists.
	/// </summary>
	public IEnumerator GetCitiesRequest()
	{
		loading_win.pencere = true;
		cities.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Ilxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass;

		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Cities ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					Cities dep = new Cities ();
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "kod") {
							dep.kod = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "adi") {
							dep.adi = xmlNodeChild [j].InnerText;
						}
					}

					cities.Add (dep);
				}
				Debug.Log ("Count:" + cities.Count);
			}
		}
		loading_win.pencere = false;
	}
	// *** Branches 

	public List<Branches> GetBranches()
	{
		return branches;
	}

	/// <summary>
	/// Longitude goes into X and latitude into Y, the reverse of the parameter order, alongside the
	/// city code sent as Kodu.
	/// </summary>
	public IEnumerator GetBranchesRequest(string city,string lat,string lon)
	{
		loading_win.pencere = true;
		branches.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Subelerxml2.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&Kodu=" + city +
			"&X=" + lon +
			"&Y=" + lat;

		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Branches ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					Branches dep = new Branches ();
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "kod") {
							dep.kod = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "adi") {
							dep.adi = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "adres") {
							dep.adres = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "telefon") {
							dep.telefon = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "mapx") {
							dep.mapx = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "mapy") {
							dep.mapy = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "koordinat") {
							dep.koordinat = xmlNodeChild [j].InnerText;
						}
					}

					branches.Add (dep);
				}
				Debug.Log ("Count:" + branches.Count);
				// Every root child adds one entry, so this runs only when the root is not
				// self-closing but has no children; a self-closing root shows no message.
				if(branches.Count < 1){
					message_win.showMessage ("Şube bilgisi bulunamadı.");
				}
			}
		}
		loading_win.pencere = false;
	}

	// **** Rezervasyonlarım


	public List<Ticket> GetTickets()
	{
		// Returns a reversed copy: for a stored list [A, B, C] the caller gets [C, B, A]. The
		// tickets list keeps the reply order, and adding or removing items in one list does not
		// affect the other, though the Ticket objects are shared.
		List<Ticket> t = new List<Ticket> (tickets);
		t.Reverse ();
		return t;
	}

	/// <summary>
	/// The member number is read from User_menu.lres.TCKIMLIK when the coroutine first runs, so
	/// that result must be set before starting; a null TCKIMLIK concatenates as an empty UyeNo.
	/// </summary>
	public IEnumerator GetTicketsRequest()
	{
		loading_win.pencere = true;
		tickets.Clear ();
		string k_id = generalInfo.kurumId;
		string k_pass = generalInfo.kurumPassword;
		string url = "https://www.coachline.example/wsm/Biletlerimxml.php?" +
			"KurumID=" + k_id +
			"&KurumPassword=" + k_pass +
			"&UyeNo=" + User_menu.lres.TCKIMLIK;
		WWW request = new WWW (url);
		while (!request.isDone) {
			yield return string.Empty;
		}
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			Debug.Log ("Tickets ");
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (request.text);
			XmlElement loadedXml = xml.DocumentElement;
			if (!loadedXml.IsEmpty) {
				XmlNodeList xmlNode = loadedXml.ChildNodes;
				for (int i = 0; i < xmlNode.Count; i++) {
					XmlNodeList xmlNodeChild = xmlNode [i].ChildNodes;

					Ticket dep = new Ticket ();
					for (int j = 0; j < xmlNodeChild.Count; j++) {
						if (xmlNodeChild [j].Name == "Kalkis") {
							dep.Kalkis = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Varis") {
							dep.Varis = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "SeferSaat") {
							dep.SeferSaat = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "SeferTarih") {
							dep.SeferTarih = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Koltuk") {
							dep.Koltuk = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "AdSoyad") {
							dep.AdSoyad = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Cinsiyet") {
							dep.Cinsiyet = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Tutar") {
							dep.Tutar = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "IslemTarihi") {
							dep.IslemTarihi = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Servis") {
							dep.Servis = xmlNodeChild [j].InnerText;
						} else if (xmlNodeChild [j].Name == "Islem") {
							dep.Islem = xmlNodeChild [j].InnerText;
						}
					}

					tickets.Add (dep);
				}
				Debug.Log ("Count:" + tickets.Count);
			}
		}
		loading_win.pencere = false;
	}

	// **** Sözleşme 
	public Contract GetContract()
	{
		return cResult;
	}

	/// <summary>
	/// Fetches a fixed page without credentials and keeps its whole body as text.
	/// </summary>
	public IEnumerator GetContractRequest()
	{
		loading_win.pencere = true;

		string url = "https://www.coachline.example/sozlesme.htm";
		WWW request = new WWW (url);
		// The do-while yields once before the first isDone check, so even a request that is
		// already finished costs one frame.
		do {
			yield return string.Empty;
		} while(!request.isDone);
		if(request.error != null && request.error != string.Empty)
		{
			yield return new WaitForSeconds(5);
			loading_win.pencere = false;
			message_win.showMessage (int_hata_msg);
			if (request.error == "couldn't connect to host") {
				message_win.showMessage ("Sunucudan yanıt alınamıyor.");
			}
			Debug.Log("Hata:"+request.error);
		}else{
			// A new Contract replaces cResult only on success; after a failure the previous text
			// remains, and at first metin is null.
			cResult = new Contract(){ metin = request.text };
		}
		loading_win.pencere = false;
		// Yielding the finished WWW last adds no download wait, since it is already done; the
		// loading flag has been lowered before this step.
		yield return request;
	}
}
