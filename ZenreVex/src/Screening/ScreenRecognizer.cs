using System;
using System.Drawing;
using System.IO;
using Gurock.SmartInspect;
using HandModels;
using Placeholders;

namespace Screening
{
	/// <summary>
	/// Opens the screenshot a screen message carries as the table's current screen. A screen that
	/// can't be opened, that comes before the table size is known or that shows nothing new gives
	/// null; otherwise the table keeps the screen and a copy of its image for the next comparison.
	/// A screen of another size than the last one tells the table its new size.
	/// </summary>
	public class ScreenRecognizer
	{
		private readonly TableConfig tableConfig = new TableConfig();

		public ScreenChangeDetector Recognize(RawMessage message, TableContext table)
		{
			table.Logger?.EnterMethod(Level.Verbose, "Handle screen");
			table.LogScreenedObject(message);

			int tableSize = table.PendingState?.TableSize ?? table.ComparedBlockCount;
			if (message.Payload == null || tableSize == 0)
			{
				table.Logger?.LogVerbose("Skipped because the screen is empty or the table size is unknown");
				return null;
			}

			Bitmap bitmap;
			try
			{
				bitmap = new Bitmap(new MemoryStream(message.Payload));
			}
			catch (ArgumentException ex)
			{
				table.Logger?.LogException("Failed to open the screen", ex);
				return null;
			}

			if (table.TableImage?.Size != bitmap.Size)
				table.SetTableSize(bitmap.Size);

			var frame = new ScreenChangeDetector(bitmap, tableSize, false, tableConfig);
			if (!frame.HasScreenChanged(table.TableImage, table.Logger))
			{
				table.Logger?.LogVerbose("Skipped because the screen has not been changed");
				frame.Dispose();
				return null;
			}

			table.SetTableImage(new Bitmap(bitmap));
			table.SetScreenResult(frame);
			return frame;
		}
	}
}
