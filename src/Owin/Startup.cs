/*
 * Builds the Web API configuration with Config.Register and adds it to the OWIN pipeline that
 * WebApp.Start sets up.
 */
using System.Web.Http;
using Owin;
using RpiMono.Configuration;

namespace RpiMono.Owin
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            HttpConfiguration httpConfiguration = new HttpConfiguration();
            Config.Register(httpConfiguration);
            app.UseWebApi(httpConfiguration);
        }
    }
}
