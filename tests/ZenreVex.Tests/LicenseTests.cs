using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using App.Choices;
using Common;
using dralaNo.Common;
using LicenseServer;
using Placeholders;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Tests
{
    public class LicenseTests
    {
        [Fact]
        public async Task RefusedLoginGivesFreeVersionWithGatesLocked()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var server = new LicenseServerHost(port).Start())
            {
                ConfigLicense.Instance.ServerUrl = server.ServerUrl;
                ConfigLicense.Instance.Serial = "AAAA-BBBB-CCCC-DDDD";

                Assert.False(await LicenseProvider.RegisterAsync("user@example.com", "AAAA-BBBB-CCCC-DDDD"));
                await LicenseProvider.LoadAsync();
            }

            LicenseInfo license = LicenseInfo.Create(LicenseProvider.GetLicenseData(), LicenseProducts.All);
            AccessGuard.Apply(license);

            Assert.False(license.HasProductOrUpgrade());
            Assert.False(AccessGuard.IsActive());
            Assert.False(AccessGuard.IsTier2());
            Assert.False(AccessGuard.HasRangeResearchAccess());
            Assert.False(AccessGuard.IsAutoHudAvailable());
            Assert.False(AccessGuard.A("pack"));
            Assert.True(AccessGuard.HitsLowWinRateLimit());
        }

        [Fact]
        public void ExpiredProductsAndUpgradesWithoutBaseStayLocked()
        {
            var past = DateTime.UtcNow.AddDays(-1);
            var future = DateTime.UtcNow.AddDays(10);
            var data = new LoginAnswer();
            data.Products.Add(new LicensedItem { Name = LicenseProducts.Subscription, ValidUntil = past });
            data.Products.Add(new LicensedItem { Name = LicenseProducts.Tier2, ValidUntil = future });
            data.Packs.Add(new LicensedItem { Name = "old", ValidUntil = past });
            data.Packs.Add(new LicensedItem { Name = "trial", ValidUntil = future, IsTrial = true });

            AccessGuard.Apply(LicenseInfo.Create(data, LicenseProducts.All));

            Assert.False(AccessGuard.IsActive());
            Assert.False(AccessGuard.IsTier2());
            Assert.False(AccessGuard.A("old"));
            Assert.True(AccessGuard.A("trial"));
            Assert.False(AccessGuard.IsPro("trial"));
        }

        [Fact]
        public void NotPurchasedPackProfilesAreRemoved()
        {
            AccessGuard.Apply(LicenseInfo.Create(new LoginAnswer(), LicenseProducts.All));
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var locked = new HudProfile { Id = 1, PackId = "pack", ShouldBeRemovedIfNotPurchased = true };
            var lockedKept = new HudProfile { Id = 2, PackId = "pack" };
            var plain = new HudProfile { Id = 3 };
            var repository = new EntityRepository<HudProfile>(new SaveLoadObjectProto(), dir, ".hud", dir, locked, lockedKept, plain);
            Workflow.RegisterInstance(repository);

            ModelModule.RemoveHighlyLockedMultiEntities<HudProfile>();

            Assert.Equal(new[] { lockedKept, plain }, repository.Entities);
        }
    }
}
