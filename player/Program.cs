// The example: the scene table that Unity's scenes would hold, and Main, which plays them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Sahneler
{
	/// <summary>
	/// Maps each scene name to the script types its builder adds, in that order. Frame looks a
	/// loaded scene up in Engine's own table, so a name that Kaydet never registered throws when
	/// that scene is loaded.
	/// </summary>
	static readonly Dictionary<string, Type[]> tablo = new Dictionary<string, Type[]>
	{
		{ "start_loading", new[] { typeof(start_loading) } },
		{ "main_menu", new[] { typeof(main_menu), typeof(generalService) } },
		{ "1_Sefer_sorgula", new[] { typeof(bilet_sorgula), typeof(home_button) } },
		{ "2_otobus_listesi", new[] { typeof(Otobus_listesi), typeof(home_button) } },
		{ "3_koltuk_secimi", new[] { typeof(koltuk_secimi), typeof(home_button) } },
		{ "4_ucretlendirme", new[] { typeof(ucretlendirme), typeof(home_button) } },
		{ "user_sign_in", new[] { typeof(User_menu) } },
		{ "uye_puan_bilet", new[] { typeof(uye_menu) } },
		{ "uye_bilgileri", new[] { typeof(uye_bilgi) } },
		{ "biletlerim", new[] { typeof(biletlerim), typeof(home_button) } },
		{ "bayilikler", new[] { typeof(bayilikler), typeof(home_button) } },
		{ "oneriler", new[] { typeof(oneriler) } },
		{ "kurumsal", new[] { typeof(calvodex), typeof(geri_buton) } },
		{ "user_kayit", new[] { typeof(user_kayit) } },
		{ "loading", new[] { typeof(loading) } },
	};

	/// <summary>Puts every scene of the table into the engine.</summary>
	public static void Kaydet()
	{
		foreach (KeyValuePair<string, Type[]> sahne in tablo)
		{
			Type[] bilesenler = sahne.Value;
			string ad = sahne.Key;
			// Only the builder is stored here. Engine runs it on every load of that scene, so each
			// load makes fresh objects rather than reusing the last ones.
			Engine.Register(ad, () => Kur(ad, bilesenler));
		}
	}

	static void Kur(string ad, Type[] bilesenler)
	{
		// The background texture comes first in every scene, so its components sit ahead of the
		// scene's scripts in Engine's list and get Awake and Start before them.
		Doku("arka_plan").gameObject.AddComponent<back_boyut>();
		if (ad == "main_menu")
		{
			ana_menu_boyut logo = Doku("logo").gameObject.AddComponent<ana_menu_boyut>();
			// These values are set inside the builder, so they are in place before Engine calls
			// Awake, which waits until the whole builder has run.
			logo.geni = 1.2f;
			logo.uzun = 2.4f;
			buton_boyut buton = Doku("cagri_merkezi").gameObject.AddComponent<buton_boyut>();
			buton.geni = 2f;
			buton.uzun = 15f;
		}
		if (ad == "start_loading")
			new GameObject("yazi").AddComponent<GUIText>().gameObject.AddComponent<font_boyut1>();
		foreach (Type tur in bilesenler)
		{
			Component bilesen = new GameObject(tur.Name).AddComponent(tur);
			if (bilesen is geri_buton geri)
				geri.level_name = "main_menu";
			Denetci(bilesen);
		}
		// These two are added after the scene's scripts, so in each drawing pass their controls,
		// if any, follow the scene's own and get the highest numbers.
		Denetci(new GameObject("loading_win").AddComponent<loading_win>());
		Denetci(new GameObject("message_win").AddComponent<message_win>());
	}

	static GUITexture Doku(string ad)
	{
		return new GameObject(ad).AddComponent<GUITexture>();
	}

	/// <summary>Fills the public fields as Unity's inspector would.</summary>
	static void Denetci(Component bilesen)
	{
		// Only public instance fields of these four types are filled, and all others keep their
		// defaults. Resources caches by path, so every script shares one genelSTY skin object, and
		// if the file is missing the field is left null.
		foreach (FieldInfo alan in bilesen.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (alan.FieldType == typeof(GUIStyle))
				alan.SetValue(bilesen, new GUIStyle { name = alan.Name });
			else if (alan.FieldType == typeof(GUISkin))
				alan.SetValue(bilesen, Resources.Load("genelSTY"));
			else if (alan.FieldType == typeof(GUITexture))
				alan.SetValue(bilesen, Doku(alan.Name));
			else if (alan.FieldType == typeof(Texture2D))
				alan.SetValue(bilesen, new Texture2D { name = alan.Name });
		}
	}

	/// <summary>
	/// The files that the first scene names; a start at a later scene names them as start_loading
	/// does, and leaves its activation check to it.
	/// </summary>
	public static void Dosyalar()
	{
		generalInfo.FILE_PATH = Application.persistentDataPath + "/AppGuid.txt";
		generalInfo.AC_FILE_PATH = Application.persistentDataPath + "/AccountInfo2.txt";
		generalInfo.OS = "Android";
	}

	public static void Main(string[] args)
	{
		Kaydet();
		// Dosyalar runs before Engine.Run so the paths are set before any scene script's Awake or
		// Start.
		Dosyalar();
		Engine.Run(args.Length > 0 ? args[0] : "start_loading", Console.In, Console.Out);
	}
}
