using System.Linq;
using TPMS.DataAccess;
using Xunit;
public class ProbeTests
{
    [Fact]
    public void Probe()
    {
        using (var ctx = new TPMSDbContext())
        {
            Assert.Equal(0, ctx.Vehicules.Count());
        }
    }
}
