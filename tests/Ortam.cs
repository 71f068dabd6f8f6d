using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Coachline;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the web service stand-in in process and plays scenes by typed commands.</summary>
public static class Ortam
{
	public static CoachlineServer Sunucu;
	public static string Ekran = string.Empty;

	static Ortam()
	{
		YeniSunucu();
		Sahneler.Kaydet();
	}

	/// <summary>A web service stand-in with fresh state: no holds, sales or tickets.</summary>
	public static void YeniSunucu()
	{
		if (Sunucu != null) Sunucu.Stop();
		int port = BosPort();
		Sunucu = CoachlineServer.Start(port);
		Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:" + port);
	}

	public static int BosPort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>A new start of the app at a scene, with fresh statics for the flags a start sets.</summary>
	public static string Baslat(string sahne, string veriKlasoru = null)
	{
		if (veriKlasoru == null)
		{
			veriKlasoru = Path.Combine(Path.GetTempPath(), "coachline-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(veriKlasoru);
		}
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", veriKlasoru);
		generalInfo.uye = generalInfo.dontShowWarning = false;
		message_win.pencere = loading_win.pencere = home_button.pencere = false;
		CoachlineServer.BankaOnayi = false;
		Sahneler.Dosyalar();
		return Ekran = Engine.Start(sahne);
	}

	/// <summary>The number of the first control whose text or style name is the one given.</summary>
	public static int No(string metinVeyaStil)
	{
		Control c = Engine.Controls.FirstOrDefault(k => k.Text == metinVeyaStil || k.Style == metinVeyaStil);
		Assert.True(c != null, "no control '" + metinVeyaStil + "' on\n" + Ekran);
		return c.Number;
	}

	public static string Dokun(string metinVeyaStil) { return Ekran = Engine.Command("tap " + No(metinVeyaStil)); }
	/// <summary>Types into the first text field of the given style.</summary>
	public static string Yaz(string stil, string yazi)
	{
		Control c = Engine.Controls.FirstOrDefault(k => k.Kind == "textfield" && k.Style == stil);
		Assert.True(c != null, "no text field '" + stil + "' on\n" + Ekran);
		return Ekran = Engine.Command("type " + c.Number + " " + yazi);
	}
	public static string Tus(string tus) { return Ekran = Engine.Command("key " + tus); }

	public static void Gorunur(string metin) { Assert.True(Var(metin), "'" + metin + "' is not on\n" + Ekran); }

	public static bool Var(string metin) { return Engine.Controls.Any(k => k.Text == metin); }
}
