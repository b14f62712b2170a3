using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZenreVex.Import
{
    /// <summary>
    /// Reads a text hand-history file hand by hand: hands are separated by blank lines. Current is
    /// the hand's text, CurrentHhStrokes its lines, without a line the client writes before the
    /// hand's first (888's "#Game No"). The file is opened shared, since poker clients keep
    /// writing to it, and closed at its end.
    /// </summary>
    public class HhFromFileEnumerator : IEnumerator<StringBuilder>
    {
        private readonly string _filePath;
        private StreamReader _reader;

        public HhFromFileEnumerator(string filePath)
        {
            _filePath = filePath;
        }

        public StringBuilder Current { get; private set; }

        public List<string> CurrentHhStrokes { get; private set; }

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (_reader == null)
                _reader = new StreamReader(new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8, true);

            var strokes = new List<string>();
            string line;
            while ((line = _reader.ReadLine()) != null)
            {
                line = line.TrimStart('\uFEFF');
                if (line.Trim().Length == 0)
                {
                    if (strokes.Count > 0)
                        break;
                    continue;
                }
                strokes.Add(line);
            }

            if (strokes.Count == 0)
            {
                Current = null;
                CurrentHhStrokes = null;
                Dispose();
                return false;
            }

            string text = string.Join("\r\n", strokes);
            string hh = UnnecessaryStrokesHelper.RemoveFirstIfUnnecessary(text);
            if (hh != text)
                strokes.RemoveAt(0);
            CurrentHhStrokes = strokes;
            Current = new StringBuilder(hh);
            return true;
        }

        public IEnumerable<HhStrokes> ToHhStrokesEnumeration()
        {
            while (MoveNext())
                yield return new HhStrokes { Hh = Current, Strokes = CurrentHhStrokes };
        }

        public void Reset()
        {
            Dispose();
        }

        public void Dispose()
        {
            _reader?.Dispose();
            _reader = null;
        }
    }
}
