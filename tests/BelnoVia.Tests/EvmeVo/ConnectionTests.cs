using System;
using System.Collections.Generic;
using System.Linq;
using BelnoVia.Tests.BelnoVia;
using EvmeVo.Dtos;
using EvmeVo.Services;
using GeneralModuleCore.Device;
using ICC4cPwmSdk.Device;
using log4net.Appender;
using log4net.Config;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.EvmeVo
{
    [Collection("Core loader")]
    public class ConnectionTests
    {
        [Fact]
        public void BoardsOnTheSerialPortsAreIdentifiedByTheControllerOfTheirFamily()
        {
            // Normal mode, so no dummy electronics are listed. Only the simulated ports below
            // answer.
            var manager = Program.Start(false).Resolve<IElectronicsManager>();
            // SimulatedBoard.Ports is static. It is cleared in finally so that later tests do not
            // find these boards. The shared collection keeps tests from running at the same time.
            SimulatedBoard.Ports["COM11"] = new SimulatedBoard("CDAE0001", 14352500);
            SimulatedBoard.Ports["COM12"] = new SimulatedBoard("SNAB75369", firmwareVersion: "1.2");
            SimulatedBoard.Ports["COM13"] = new SimulatedBoard("ELE41234");
            try
            {
                var found = new[] {new ComPort(11, "0483", "A31E"), new ComPort(12, "0403", "6001"), new ComPort(13, "0483", "2018")}
                    .Select(port => manager.TryToConnect(port).ElectronicItem.Properties);

                // The first board is identified as the ICC-4C family running ECC-1C firmware.
                Assert.Equal(new[] {new ElectronicType("ICC-4C", "ECC-1C"), new ElectronicType("Gardasoft-Driver"), new ElectronicType("ElE4Driver")},
                    found.Select(properties => properties.Type));
                Assert.Equal(new[] {"CDAE0001", "SNAB75369", "ELE41234"}, found.Select(properties => properties.SerialNumber));
                // No controller claims a port of another adapter, nor a port with no board.
                Assert.Null(manager.TryToConnect(new ComPort(14, "1234", "FFFF")));
                // COM15 has the same ids as COM12 but no board behind it.
                Assert.Null(manager.TryToConnect(new ComPort(15, "0403", "6001")));
            }
            finally
            {
                SimulatedBoard.Ports.Clear();
            }
        }

        [Fact]
        public void DevelopmentModeConnectsTheDummyElectronicsAndReadsTheirProperties()
        {
            var manager = Program.Start().Resolve<IElectronicsManager>();
            var ports = manager.GetAvailablePorts();

            var board = manager.Connect(ports.First(port => port.ElectronicItem.Properties.Type.Type == "Gardasoft-Driver"));
            // A known electronic on a port no family claims is refused, and Connect gives null.
            var refused = manager.Connect(new DeviceDetailDto(new ComPort(20, "1234", "FFFF"), ports[0].ElectronicItem));

            Assert.Equal(new ElectronicType("Gardasoft-Driver", null), board.Properties.Type);
            Assert.Contains("GARD1234", manager.GetProperties(board.Id, board.Properties.Type).Select(property => property.Value));
            Assert.Null(refused);
        }

        [Fact]
        public void AnIcc4CIsHandedToItsModuleWithItsProductsAndPropertiesAndLetGoOnDisconnect()
        {
            var program = Program.Start();
            var manager = program.Resolve<IElectronicsManager>();
            var products = program.Resolve<IProductManager>();
            var lens = new ProductProperties(new ProductType("EL-16-40-TC (ICC-4c)"), "LENS1");
            Icc4CPwmDeviceController.Simulate("ICC4C123", "ProductTypesList", new[] {lens});
            var polled = new List<ElectronicItemState>();
            var connections = program.Resolve<IConnectionManager>();
            // PortAdded and PortRemoved follow which ports are being polled. The list must hold
            // the board after Connect and be empty after Disconnect.
            connections.PortAdded += polled.Add;
            connections.PortRemoved += electronic => polled.Remove(electronic);

            var board = manager.Connect(manager.GetAvailablePorts().Single(port => port.ElectronicItem.Id.Name == "ICC4C123"));
            var controllers = program.Resolve<IPlatformContextResolver>().Resolve<IDeviceControllerResolver>(board.Properties.Type);

            Assert.True(controllers.Get(board.Id).IsConnected());
            Assert.Equal(new[] {board}, polled);
            var product = products.GetProducts(board).Single();
            Assert.Equal(lens, product.Properties);
            Assert.Contains(new KeyValuePair<string, string>(global::GeneralModuleUi.Resources.Localization.SerialNumber, "ICC4C123"),
                manager.GetProperties(board.Id, board.Properties.Type));
            Assert.Contains(new KeyValuePair<string, string>(global::GeneralModuleUi.Resources.Localization.SerialNumber, "LENS1"),
                products.GetProperties(board.Id, product.Id, board.Properties.Type));
            // Reconnect succeeds only while the board is connected, and fails after Disconnect.
            Assert.True(manager.Reconnect(board));

            manager.Disconnect(board);
            Assert.Null(controllers.Get(board.Id));
            Assert.Empty(polled);
            Assert.False(manager.Reconnect(board));
        }

        [Fact]
        public void AFailingDeviceCallIsLoggedByTheInterceptionAndReachesTheCaller()
        {
            var log = new MemoryAppender();
            // Routes log4net's root logger to memory, so the logged event can be read back.
            BasicConfigurator.Configure(log);
            var controller = Program.Start().Resolve<IInterceptorInitializationController>("InterceptorInitializationGardasoftController");

            // The null argument makes the call throw. The interception must log it with the
            // method's name and still pass the exception on.
            Assert.Throws<NullReferenceException>(() => controller.IsSupportedController(null));
            var logged = log.GetEvents().Single(e => e.ExceptionObject is NullReferenceException);
            Assert.Contains("IsSupportedController", logged.RenderedMessage);
        }
    }
}
