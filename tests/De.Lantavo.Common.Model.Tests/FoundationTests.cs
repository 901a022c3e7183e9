using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    /// <summary>
    /// Rules of the foundation helpers the jobs rest on: merging collections by id, equalizing
    /// an entity by id, and the reversible password encryption.
    /// </summary>
    public class FoundationTests
    {
        [Fact]
        public void UpdateFrom_KeepsAndUpdatesMatchedItems_AddsNewOnes_RemovesAndReportsTheRest()
        {
            var a = new LantavoFeature("A") { Id = 1, IsActive = true };
            var b = new LantavoFeature("B") { Id = 2, IsActive = true };
            var c = new LantavoFeature("C") { Id = 3, IsActive = true };
            var collection = new LantavoTrackableCollection<LantavoFeature> { a, b };
            var removed = new List<object>();

            var changed = collection.UpdateFrom(
                new[] { c, new LantavoFeature("A") { Id = 1, IsActive = false } },
                LantavoFeature.IdComparer,
                (item, source) => item.IsActive = source.IsActive,
                null,
                removed.Add);

            Assert.True(changed);
            Assert.Equal(new[] { 3, 1 }, collection.Select(f => f.Id));
            Assert.Same(c, collection[0]);
            Assert.Same(a, collection[1]);
            Assert.False(a.IsActive);
            Assert.Equal(new object[] { b }, removed);
        }

        [Fact]
        public void GetValueEqualized_KeepsTheInstanceForTheSameId_ElseTakesTheOtherAndReportsTheOld()
        {
            var current = new LantavoFont { Name = "Arial" };
            var sameId = new LantavoFont { Id = current.Id, Name = "Courier" };
            var otherId = new LantavoFont { Name = "Times" };
            var removed = new List<object>();

            var kept = LantavoEqualityTools.GetValueEqualized(current, sameId, LantavoFont.IdComparer, removed.Add);
            var replaced = LantavoEqualityTools.GetValueEqualized(current, otherId, LantavoFont.IdComparer, removed.Add);

            Assert.Same(current, kept);
            Assert.Equal("Courier", current.Name);
            Assert.Same(otherId, replaced);
            Assert.Equal(new object[] { current }, removed);
        }

        [Theory]
        [InlineData("geheim")]
        [InlineData("Pässwörd with spaces and a much longer text than one block")]
        public void SimpleEncrypt_IsReversible_AndHidesThePlainText(string password)
        {
            var encrypted = password.SimpleEncrypt();

            Assert.DoesNotContain(password, encrypted);
            Assert.Equal(password, encrypted.SimpleDecrypt());
            Assert.Equal(password, LantavoNewToolsPortable.SimpleDecrypt(LantavoNewToolsPortable.SimpleEncrypt(password)));
            Assert.Equal(string.Empty, string.Empty.SimpleEncrypt());
            Assert.Null(((string)null).SimpleDecrypt());
        }
    }
}
