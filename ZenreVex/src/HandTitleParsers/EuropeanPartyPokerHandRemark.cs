using App.Choices;
using App.Hud.Display;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace HandTitleParsers
{
    /// <summary>
    /// Reads the table name (LimitType) from the text before the first dash; the order of the On
    /// calls follows the reader's position in the remark.
    /// </summary>
    public class DashTitleParser2 : IResolver
    {
        public ParsedTitle Resolve(string remark)
        {
            var epokerHandRemark = new ParsedTitle {Remark = remark};

            new StringReader(remark)
                        .On("Cap", r => epokerHandRemark.Cap = true)
                        .ReadUntil('-', s => epokerHandRemark.LimitType = s.Trim())
                        .On("CAP", r => epokerHandRemark.Cap = true)
                        .On("Omaha", r => epokerHandRemark.Omaha = true)
                        .On("Fixed", r => epokerHandRemark.FixedLimit = true)
                        .On("Pot Limit", r => epokerHandRemark.PotLimit = true)
                        .On("Table ", r => epokerHandRemark.IsTableTitle = true);

            // Any game that is not Omaha is treated as Hold'em.
            epokerHandRemark.IsHoldem = !epokerHandRemark.Omaha;

            return epokerHandRemark;
        }
    }


    public class GeneralTitleParser : IResolver
    {
        public ParsedTitle Resolve(string remark)
        {
            var epokerHandRemark = new ParsedTitle() {Remark = remark};

            new StringReader(remark)
                        .On("Cap", r => epokerHandRemark.Cap = true)
                        .On("Omaha", r => epokerHandRemark.Omaha = true)
                        .On("Fixed", r => epokerHandRemark.FixedLimit = true)
                        .On("Pot Limit", r => epokerHandRemark.PotLimit = true)
                        .On("Table ", r => epokerHandRemark.IsTableTitle = true)
                        .On("Blaze", r => epokerHandRemark.BlazeSpeed = true);

            epokerHandRemark.IsHoldem = !epokerHandRemark.Omaha;

            // Table titles take the text after the last dash. Otherwise it uses the segment
            // between the second-to-last dash and the last one; for "A-B-C-D" that gives "C".
            epokerHandRemark.LimitType = epokerHandRemark.IsTableTitle 
                                                            ? remark.FromLastToEnd("-").Trim()
                                                            : new StringReader(remark).SkipTo(remark.LastIndexOf('-', remark.LastIndexOf('-') - 1)).Skip(1).ReadUntil('-').Trim();

            return epokerHandRemark;
        }
    }

    /// <summary>
    /// The table name (LimitType) is the text before the first slash.
    /// </summary>
    public class SlashTitleParser : IResolver
    {
        public ParsedTitle Resolve(string remark)
        {
            var epokerHandRemark = new ParsedTitle() {Remark = remark};

            new StringReader(remark)
                        .ReadUntil('/', s => epokerHandRemark.LimitType = s.Trim())
                        .On("Omaha", r => epokerHandRemark.Omaha = true)
                        .On("Tournament", r => epokerHandRemark.IsTableTitle = true);

            epokerHandRemark.IsHoldem = !epokerHandRemark.Omaha;

            return epokerHandRemark;
        }
    }
}
