using Governance.ViewModel.Extensions;
using Xunit;

namespace Governance.Web.Tests
{
    public class QueryTests
    {
        [Fact]
        public void LeavesOutNullsEscapesValuesAndJoinsWithQuestionMarkThenAmpersand()
        {
            Assert.Equal("api/entities/data?where=a%20%26%20b&take=5", "api/entities/data".WithWOSTQueryParameters("a & b", null, null, 5));
        }
    }
}
