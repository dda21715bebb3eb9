/*
 * Checks that Cost prices skipping a wait by its length in seconds: GetInt gives whole amounts,
 * Get a float compared to two places.
 */
using Plugins.Extensions.Acme.Utils;
using Xunit;

namespace Survival.Tests
{
	public class CostTests
	{
		[Fact]
		public void SkippingAWaitCostsByItsLength()
		{
			Assert.Equal(0, Cost.GetInt(0));
			Assert.Equal(1, Cost.GetInt(30));
			Assert.Equal(20, Cost.GetInt(3600));
			Assert.Equal(260, Cost.GetInt(86400));
			Assert.Equal(383, Cost.GetInt(2 * 86400));
			Assert.Equal(10.5f, Cost.Get(1830), 2);
		}
	}
}
