/*
 * Tests for the start_loading scene. On a fresh start, tapping Aktivasyon must output an OpenURL
 * built from generalInfo.guid and then quit. On a second start in the same temp folder, the scene
 * shows the not-activated message, or the no-response message when WWW_BASE points at a port from
 * BosPort. In both cases the scene stays on start_loading.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Ortam;

public class BaslangicTests
{
	[Fact]
	public void Yeni_kurulum_aktivasyon_adresini_acar_ve_kapanir()
	{
		Baslat("start_loading");
		Gorunur("Aktivasyon");
		string cikti = Dokun("Aktivasyon");
		Assert.Contains("OpenURL https://www.coachline.example/wsm/MobilOnay.php?MobilId=" + generalInfo.guid + "&MobilTanim=Android", cikti);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void Sonraki_acilista_servis_reddeder()
	{
		string klasor = Path.Combine(Path.GetTempPath(), "coachline-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(klasor);
		Baslat("start_loading", klasor);
		Baslat("start_loading", klasor);
		Gorunur("Uygulama Onaylanmamış. Lütfen aktive edin.");
		Assert.Equal("start_loading", Engine.Scene);
	}

	[Fact]
	public void Servis_yokken_acilis_ana_menuye_gecmez()
	{
		string klasor = Path.Combine(Path.GetTempPath(), "coachline-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(klasor);
		Baslat("start_loading", klasor);
		string adres = Environment.GetEnvironmentVariable("WWW_BASE");
		Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:" + BosPort());
		try
		{
			Baslat("start_loading", klasor);
			Gorunur("Sunucudan yanıt alınamıyor.");
			Assert.Equal("start_loading", Engine.Scene);
		}
		finally { Environment.SetEnvironmentVariable("WWW_BASE", adres); }
	}
}
