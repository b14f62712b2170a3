using dalbeRel;
using Xunit;

namespace dalbeRel.Tests
{
    public class StreetsTests
    {
        [Fact]
        public void NextStreetStepsUpToTheRiver()
        {
            Assert.Equal(Streets.Flop, Streets.Preflop.NextStreet());
            Assert.Equal(Streets.Turn, Streets.Flop.NextStreet());
            Assert.Equal(Streets.River, Streets.Turn.NextStreet());
            Assert.Null(Streets.River.NextStreet());
            Assert.Null(Streets.None.NextStreet());
        }
    }
}
