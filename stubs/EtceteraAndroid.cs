// Stand-in for the EtceteraAndroid plug-in (an Android device's toasts, web view and photo gallery).
// It prints what it would show; the gallery is a folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static string galleryPath
	{
		get { return Path.Combine(Application.persistentDataPath, "gallery"); }
	}

	public static void showToast(string text, bool useShortDuration)
	{
		Host.Print("toast: " + text);
	}

	public static void showWebView(string title, string url)
	{
		Host.Print("web view: " + title + " " + url);
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto)) return false;
		Directory.CreateDirectory(galleryPath);
		File.Copy(pathToPhoto, Path.Combine(galleryPath, Path.GetFileName(pathToPhoto)), true);
		Host.Print("gallery: " + title);
		return true;
	}
}
