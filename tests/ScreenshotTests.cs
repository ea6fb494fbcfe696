// Screenshots: grabbing the screen, PNG and JPEG encodings read back by a standard decoder, saving to the gallery.
using System;
using System.IO;
using Example;
using StbImageSharp;
using UnityEngine;
using Xunit;

public class ScreenshotTests
{
	/// <summary>
	/// JPEG works in 8×8 blocks, so these sizes leave partial blocks along the right and top edges
	/// that the encoder must handle.
	/// </summary>
	const int W = 20, H = 13; // not multiples of 8

	// A smooth picture whose channels are whole multiples of 1/255.
	static Texture2D Smooth()
	{
		Texture2D tex = new Texture2D(W, H);
		for (int y = 0; y < H; y++)
			for (int x = 0; x < W; x++)
				tex.SetPixel(x, y, new Color((10 + 10 * x) / 255f, (20 + 15 * y) / 255f, (200 - 5 * x - 3 * y) / 255f, 1f));
		tex.Apply();
		return tex;
	}

	// Mean and largest absolute difference, in 0..255 steps, between the texture and the decoded RGB image.
	static double[] Compare(Texture2D tex, ImageResult img)
	{
		Assert.Equal(tex.width, img.Width);
		Assert.Equal(tex.height, img.Height);
		double sum = 0, max = 0;
		for (int y = 0; y < tex.height; y++)
			for (int x = 0; x < tex.width; x++)
			{
				Color c = tex.GetPixel(x, y);
				// With a height of 13, texture row y = 0 is decoder row 12, so pixel (0,0) starts
				// at byte (12*20+0)*3 = 720.
				int o = ((tex.height - 1 - y) * tex.width + x) * 3; // the decoder's row 0 is the top row
				float[] want = { c.r, c.g, c.b };
				for (int k = 0; k < 3; k++)
				{
					double d = Math.Abs(img.Data[o + k] - want[k] * 255.0);
					sum += d;
					max = Math.Max(max, d);
				}
			}
		// The mean divides by all channel samples, which is three for each pixel.
		return new[] { sum / (tex.width * tex.height * 3), max };
	}

	[Fact]
	public void EncodeJPGDecodesCloseToTheTexture()
	{
		Texture2D tex = Smooth();
		byte[] bytes = new Utilities().EncodeJPG(tex);

		Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes[..2]);
		// A JPEG stream starts with the FF D8 marker and ends with FF D9.
		Assert.Equal(new byte[] { 0xFF, 0xD9 }, bytes[^2..]);
		double[] error = Compare(tex, ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlue));
		// JPEG is lossy, so the decoded image is held to error bounds instead of equality.
		Assert.True(error[0] < 8, "mean error " + error[0]);
		Assert.True(error[1] < 48, "largest error " + error[1]);
	}

	[Fact]
	public void HigherJPGQualityKeepsMoreOfANoisyImage()
	{
		Texture2D tex = new Texture2D(32, 24);
		// The fixed seed gives the same noise on every run, so the size and error comparison is
		// repeatable.
		System.Random random = new System.Random(7);
		for (int y = 0; y < 24; y++)
			for (int x = 0; x < 32; x++)
				tex.SetPixel(x, y, new Color((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble(), 1f));
		tex.Apply();

		byte[] high = new JPGEncoder(tex, 90f).GetBytes();
		byte[] low = new JPGEncoder(tex, 20f).GetBytes();

		Assert.True(high.Length > low.Length, high.Length + " <= " + low.Length);
		Assert.True(Compare(tex, ImageResult.FromMemory(high, ColorComponents.RedGreenBlue))[0]
			< Compare(tex, ImageResult.FromMemory(low, ColorComponents.RedGreenBlue))[0]);
	}

	[Fact]
	public void TheScreenGrabbedAndEncodedAsPNGIsSavedAndCopiedToTheGallery()
	{
		Scenes.Start("splashScreen");
		Utilities u = new Utilities();
		Texture2D tex = u.GrabScreenTexture2D();
		byte[] bytes = u.EncodePNG(tex);
		ImageResult img = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlue);
		Assert.Equal(new[] { Screen.width, Screen.height }, new[] { img.Width, img.Height });
		// PNG is lossless, so the largest difference must be zero to three decimal places.
		Assert.Equal(0, Compare(tex, img)[1], 3);
		string path = Path.Combine(Application.persistentDataPath, "shot.png");
		string inGallery = Path.Combine(EtceteraAndroid.galleryPath, "shot.png");
		if (File.Exists(path)) File.Delete(path);
		// Files from an earlier run are removed, so the reads below only succeed if SaveToGallery
		// wrote both copies.
		if (File.Exists(inGallery)) File.Delete(inGallery);

		u.SaveToGallery(bytes, "shot", ".png");

		Assert.Equal(bytes, File.ReadAllBytes(path));
		Assert.Equal(bytes, File.ReadAllBytes(inGallery));
	}
}
