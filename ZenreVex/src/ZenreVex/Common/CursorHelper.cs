/*
 * Builds mouse cursors in two ways: a hand cursor loaded once from Cursor1.cur in the working
 * directory and then cached, and cursors made from icon resources by rewriting the icon bytes into
 * the cursor format with a given hotspot.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
	public class CursorHelper
	{
		private static Cursor handCursorCached;

		public static Cursor HandCursor
		{
			get
			{
				if (handCursorCached == null)
				{
					handCursorCached = new Cursor(Environment.CurrentDirectory + @"\Cursor1.cur");
				}        

				return handCursorCached;
			}
		}

		public static Stream GetCursorFromICO(Uri uri, byte hotspotx, byte hotspoty)
		{
			Stream TempIO = Application.GetResourceStream(uri).Stream;
			byte[] TempArr = new Byte[TempIO.Length];

			TempIO.Read(TempArr, 0, (int)TempIO.Length);

			MemoryStream CursorIO = new MemoryStream();

			// In the ICO/CUR layout, byte 2 is the type field, where 2 means cursor. Offsets 10
			// and 12 hold the first entry's planes and bit count in an icon, and a cursor reads
			// them as hotspot X and Y.
			TempArr[2] = 0x02;
			TempArr[0xA] = hotspotx;
			TempArr[0xC] = hotspoty;

			CursorIO.Write(TempArr, 0, (int)TempIO.Length);
			CursorIO.Position = 0;

			return CursorIO;
		}

		public static Stream GetCURFromICOAlternativeMethod(Uri uri, byte hotspotx, byte hotspoty)
		{
			Stream TempIO = Application.GetResourceStream(uri).Stream;
			byte[] TempArr = new Byte[TempIO.Length];

			MemoryStream CursorIO = new MemoryStream();

			//write header
			CursorIO.WriteByte(0x00);
			CursorIO.WriteByte(0x00);
			CursorIO.WriteByte(0x02);
			CursorIO.WriteByte(0x00);
			CursorIO.WriteByte(0x01);
			CursorIO.WriteByte(0x00);

			//write first icon data
			TempIO.Position = 0x06;
			TempIO.Read(TempArr, 0, 4);
			CursorIO.Write(TempArr, 0, 4);

			// write hotspot
			CursorIO.WriteByte(hotspotx);
			CursorIO.WriteByte(0x00);
			CursorIO.WriteByte(hotspoty);
			CursorIO.WriteByte(0x00);

			//write rest of header
			TempIO.Position += 0x04;

			// Fourteen source bytes have been consumed so far: 6 header, 4 copied and 4 skipped.
			// Every output byte keeps its source position, so the stored image offset still points
			// at the image data.
			int rest = (int)TempIO.Length - 14;

			TempIO.Read(TempArr, 0, rest);
			CursorIO.Write(TempArr, 0, rest);

			//return to begin
			CursorIO.Position = 0;

			return CursorIO;
		}

		public static Cursor GetCursorFromUri(string uriPath)
		{
			return new Cursor(GetCURFromICOAlternativeMethod(new Uri(uriPath), 15, 15));
		}
	}
}
