using System.ComponentModel;
using DorneZa.Utilities;
using Xunit;

namespace SimLauncherX.Tests
{
    public class EnumExtensionsTests
    {
        private enum Sample
        {
            [Description("With a description")]
            Described,
            Plain
        }

        [Fact]
        public void ToDescriptionGivesTheDescriptionOrTheName()
        {
            Assert.Equal("With a description", Sample.Described.ToDescription());
            Assert.Equal("Plain", Sample.Plain.ToDescription());
            // A value outside the enum's named members gives an empty string, not the number.
            Assert.Equal(string.Empty, ((Sample)7).ToDescription());
        }
    }
}
