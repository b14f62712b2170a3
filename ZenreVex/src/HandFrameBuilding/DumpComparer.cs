namespace HandFrameBuilding
{
	public class DumpComparer
	{
		/// <summary>
		/// Compares byte by byte. Both dumps must be non-null and of equal length.
		/// </summary>
		public static DumpComparisonResult Compare(byte[] dump, byte[] baseDump)
		{
			if (dump == null)
				throw new System.ArgumentNullException("dump");

			if (baseDump == null)
				throw new System.ArgumentNullException("baseDump");

			if (dump.Length != baseDump.Length)
				throw new System.InvalidOperationException($"Dumps should be of equal sizes: {dump.Length}, {baseDump.Length}");

			DumpComparisonResult statistics = new DumpComparisonResult();

			int markerflingss = 0;
			int baseMarkerflingss = 0;

			for (int i = 0; i < dump.Length; i++)
			{
				if (dump[i] == baseDump[i])
					statistics.equalCount++;
				else
					statistics.differCount++;

				// Counts each position where 0x32 is followed by five more 0x32. A run of n bytes
				// counts n - 5 times, so eight in a row counts 3.
				if (baseDump[i] == 0x32)
				{
					bool isCorrect = true;
					for (int j = 1; j <= 5; j++)
					{
						if (i + j >= baseDump.Length || baseDump[i + j] != 0x32)
						{
							isCorrect = false;
							break;
						}
					}

					if (isCorrect)
						baseMarkerflingss++;
				}

				if (dump[i] == 0x32)
				{
					bool isCorrect = true;
					for (int j = 1; j <= 5; j++)
					{
						if (i + j >= dump.Length || dump[i + j] != 0x32)
						{
							isCorrect = false;
							break;
						}
					}

					if (isCorrect)
						markerflingss++;
				}
			}

			statistics.dumpRunCount = markerflingss;
			statistics.baseRunCount = baseMarkerflingss;

			return statistics;
		}
	}
}
