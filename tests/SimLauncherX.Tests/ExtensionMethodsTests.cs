using System.Linq;
using DorneZa.Utilities;
using Xunit;

namespace SimLauncherX.Tests
{
    public class ExtensionMethodsTests
    {
        [Fact]
        public void LimitClampsToTheBoundsInclusive()
        {
            // Both bounds are inclusive: a value below clamps to the lower one, a value on a bound
            // stays as it is.
            Assert.Equal(1.0, 0.4.Limit(1, 1000));
            Assert.Equal(1000.0, 1500.0.Limit(1, 1000));
            Assert.Equal(1.0, 1.0.Limit(1, 1000));
            Assert.Equal(1000.0, 1000.0.Limit(1, 1000));
            Assert.Equal(-90.0, MathExt.Limit(-91, -90, 90));
            Assert.Equal(12.5, MathExt.Limit(12.5, -90, 90));
        }

        [Fact]
        public void IsInRangeIncludesBothEndsAndNothingInAnEmptyRange()
        {
            Assert.True(1.IsInRange(1, 4));
            Assert.True(4.IsInRange(1, 4));
            Assert.False(0.IsInRange(1, 4));
            Assert.False(5.IsInRange(1, 4));
            // A base priority of 1 leaves IsInRange(1, 0): no priority fits.
            Assert.False(1.IsInRange(1, 0));
        }

        [Fact]
        public void DuplicatesGivesEveryItemThatSharesAKey()
        {
            var layers = new[] { "a:1", "b:2", "c:1", "d:3", "e:2", "f:1" };

            var duplicates = layers.Duplicates(x => x.Split(':')[1]).ToList();

            // Items keep their input order within a key, and keys come in the order they first
            // appear; items whose key occurs once drop out.
            Assert.Equal(new[] { "a:1", "c:1", "f:1", "b:2", "e:2" }, duplicates);
            Assert.Empty(new[] { "a:1", "b:2" }.Duplicates(x => x.Split(':')[1]));
            Assert.Empty(new string[0].Duplicates(x => x));
        }
    }
}
