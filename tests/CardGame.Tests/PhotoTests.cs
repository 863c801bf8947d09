/*
 * Fills userdata/My Photos before start-up and checks that photo mode loads only readable images
 * into the custom card atlas, which edition 4 then uses for its cards. The atlas PNG left after
 * quitting is decoded to check which colours landed in its first slots.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Decoded = StbImageSharp.ImageResult;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace CardGame.Tests
{
	public class PhotoTests
	{
		private static string PhotoDir(string dir)
		{
			string photos = Path.Combine(dir, "userdata", "My Photos");
			Directory.CreateDirectory(photos);
			return photos;
		}

		/// <summary>
		/// Writes a single-colour RGB image, as JPEG at quality 90 for a .jpg name and as PNG
		/// otherwise.
		/// </summary>
		private static void WriteImage(string path, int width, int height, byte r, byte g, byte b)
		{
			byte[] data = new byte[width * height * 3];
			for (int i = 0; i < data.Length; i += 3)
			{
				data[i] = r;
				data[i + 1] = g;
				data[i + 2] = b;
			}
			using (FileStream file = File.Create(path))
			{
				StbImageWriteSharp.ImageWriter writer = new StbImageWriteSharp.ImageWriter();
				if (path.EndsWith(".jpg")) writer.WriteJpg(data, width, height, WriteComponents.RedGreenBlue, file, 90);
				else writer.WritePng(data, width, height, WriteComponents.RedGreenBlue, file);
			}
		}

		/// <summary>
		/// Reads the RGBA pixel at byte offset at; the loose 200 and 60 bounds let JPEG colour
		/// shifts still count.
		/// </summary>
		private static string Colour(byte[] rgba, int at)
		{
			if (rgba[at] > 200 && rgba[at + 1] > 200 && rgba[at + 2] > 200) return "white";
			if (rgba[at] > 200 && rgba[at + 1] < 60) return "red";
			return rgba[at + 1] > 200 && rgba[at] < 60 ? "green" : "other";
		}

		[Fact]
		public void DeleteReloadsMyPhotosIntoTheAtlasSelectOpensTheFolderAndThePhotoEditionPlaysWithIt()
		{
			string dir = GameSession.PrefsDir();
			string photos = PhotoDir(dir);
			WriteImage(Path.Combine(photos, "red.png"), 300, 200, 255, 0, 0);
			WriteImage(Path.Combine(photos, "green.jpg"), 120, 500, 0, 255, 0);
			File.WriteAllText(Path.Combine(photos, "broken.jpg"), "no image");
			File.WriteAllText(Path.Combine(photos, "notes.txt"), "no image either");
			GameSession game = new GameSession(dir);
			List<string> screen = game.Send("wait 1", "click photomode", "wait 3").Screen();
			Assert.StartsWith("0 of 32 cards show your photos.", GameSession.Text(screen, "photo_message"));
			Assert.Equal(32, screen.Count(l => l.StartsWith("image photomode/photo_") && l.Contains(" (unnamed) 1024x1024 ")));

			// Delete reloads the folder: the PNG and the valid JPEG load, while the text file and
			// the broken JPEG are skipped.
			Assert.StartsWith("2 of 32 cards", game.Send("click delete", "wait 3").Text("photo_message"));
			game.Send("click select", "wait 1", "pause").Screen();
			Assert.Contains("no need to save Photo Texture", game.Log);

			screen = game.Send("click home", "wait 2", "click edition_4", "wait 2", "click newgame", "wait 3").Screen();
			Assert.Equal(16, screen.Count(l => l.StartsWith("image game/card_") && l.Contains(" (unnamed) 1024x1024 ")));
			game.Quit();
			Assert.Contains("int num_custom_tex=2\n", game.Prefs);
			// open.log in the working folder must show select opening the photo folder, with its
			// four files listed in name order.
			Assert.Equal("open " + photos + "\nbroken.jpg\ngreen.jpg\nnotes.txt\nred.png\n", File.ReadAllText(Path.Combine(dir, "open.log")));

			Decoded atlas = Decoded.FromMemory(File.ReadAllBytes(Path.Combine(dir, "userdata", "customTex.png")), ReadComponents.RedGreenBlueAlpha);
			Assert.Equal(1024, atlas.Width);
			// Samples row 80 at x 80, 240 and 400; for example, tile 1 is at byte (81920 + 240) *
			// 4 = 328640. The photos may fill the slots in either order and the third slot stays
			// white, so the colours are compared sorted.
			string[] colours = new[] { 0, 1, 2 }.Select(tile => Colour(atlas.Data, (80 * 1024 + tile * 160 + 80) * 4)).ToArray();
			Assert.Equal(new[] { "green", "red", "white" }, colours.OrderBy(c => c));
		}

		[Fact]
		public void AtMost32PhotosFillTheSlots()
		{
			string dir = GameSession.PrefsDir();
			string photos = PhotoDir(dir);
			// Writes 33 images, one more than there are slots, differing only in blue; the longer
			// wait covers loading them.
			for (int i = 0; i < 33; i++) WriteImage(Path.Combine(photos, "photo" + i + ".png"), 40, 30, 0, 0, (byte)i);
			GameSession game = new GameSession(dir);
			Assert.StartsWith("32 of 32 cards", game.Send("wait 1", "click photomode", "wait 3", "click delete", "wait 6").Text("photo_message"));
			game.Quit();
			Assert.Contains("int num_custom_tex=32\n", game.Prefs);
		}
	}
}
