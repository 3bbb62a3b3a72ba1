/*
 * Checks the rules for finding a startup class and its ConfigureServices method. An
 * environment-specific method such as ConfigureStagingServices wins over the plain one and may be
 * static. A method returning an IServiceProvider yields that provider through IStartup. Overloads,
 * or a parameter that is not IServiceCollection, make Build throw InvalidOperationException. An
 * exception thrown by the startup reaches the caller as itself. FindStartupType chooses a class by
 * name, preferring the environment-suffixed one, in any namespace and ignoring case.
 */
using Cyriren.Presentation;
using Cyriren.Presentation.Elements;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Cyriren.Platform.Cef.Tests
{
    public class StartupConventionTests
    {
        public class EnvironmentStartup
        {
            public void ConfigureServices(IServiceCollection services) => services.AddSingleton("plain");

            /// <summary>
            /// With the environment "Staging", the test expects this method's "staging"
            /// registration to be the one resolved.
            /// </summary>
            public static void ConfigureStagingServices(IServiceCollection services) => services.AddSingleton("staging");
        }

        public class ProviderStartup
        {
            /// <summary>
            /// The field is static so that the test can check that the very same object comes back.
            /// </summary>
            public static readonly IServiceProvider Provider = new ServiceCollection().BuildServiceProvider();

            public IServiceProvider ConfigureServices(IServiceCollection services) => Provider;
        }

        public class OverloadStartup
        {
            public void ConfigureServices(IServiceCollection services) { }

            /// <summary>
            /// A second ConfigureServices overload makes the choice ambiguous, and Build is
            /// expected to throw.
            /// </summary>
            public void ConfigureServices() { }
        }

        public class WrongParameterStartup
        {
            /// <summary>
            /// The parameter is a string rather than IServiceCollection, and Build is expected to
            /// throw.
            /// </summary>
            public void ConfigureServices(string services) { }
        }

        public class ThrowingStartup
        {
            /// <summary>
            /// The test expects this NotSupportedException to come out of Build as itself, not
            /// wrapped in another exception.
            /// </summary>
            public void ConfigureServices(IServiceCollection services) => throw new NotSupportedException("from startup");
        }

        /// <summary>
        /// The environment is set before ConfigureApplication, so the environment-specific method
        /// or class can be chosen.
        /// </summary>
        private static IHost Build<TStartup>(string environment) where TStartup : class
        {
            return Host.CreateDefaultBuilder()
                .UseEnvironment(environment)
                .ConfigureApplication(new Application { HostBaseAddress = new Uri("https://app.example/") },
                    builder => builder.UseStartup<TStartup>())
                .Build();
        }

        [Fact]
        public void EnvironmentMethod_WinsOverPlainOne_AndMayBeStatic()
        {
            using var host = Build<EnvironmentStartup>("Staging");

            Assert.Equal("staging", Service<string>.GetInstance());
        }

        [Fact]
        public void MethodReturningProvider_GivesThatProvider()
        {
            using var host = Build<ProviderStartup>("Production");

            var startup = host.Services.GetRequiredService<IStartup>();

            Assert.Same(ProviderStartup.Provider, startup.ConfigureServices(new ServiceCollection()));
        }

        [Theory]
        [InlineData(typeof(OverloadStartup))]
        [InlineData(typeof(WrongParameterStartup))]
        public void UnsupportedMethodShape_Throws(Type startupType)
        {
            // Only the builder is made here; the exception is expected from Build, inside
            // Assert.Throws.
            var builder = Host.CreateDefaultBuilder()
                .ConfigureApplication(new Application(), b => b.UseStartup(startupType));

            Assert.Throws<InvalidOperationException>(() => builder.Build());
        }

        [Fact]
        public void ExceptionFromStartup_SurfacesAsItself()
        {
            var exception = Assert.Throws<NotSupportedException>(() => Build<ThrowingStartup>("Production"));

            Assert.Equal("from startup", exception.Message);
        }

        [Fact]
        public void FindStartupType_PrefersEnvironmentClass_InAnyNamespace_IgnoringCase()
        {
            var assembly = typeof(StartupConventionTests).Assembly;

            // The environment "Qa" selects StartUpQa and "Production" falls back to StartUp. Both
            // names differ in case from "Startup" and live in a namespace other than the test's.
            Assert.Equal(typeof(Conventions.StartUpQa), StartupLoader.FindStartupType(assembly, "Qa"));
            Assert.Equal(typeof(Conventions.StartUp), StartupLoader.FindStartupType(assembly, "Production"));
        }
    }
}

// Found by FindStartupType by name alone; nothing else uses them.
namespace Cyriren.Platform.Cef.Tests.Conventions
{
    public class StartUp;

    public class StartUpQa;
}
