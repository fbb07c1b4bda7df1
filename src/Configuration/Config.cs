/*
 * Sets up Web API routing and output for the self-hosted service. Attribute routes are mapped
 * first, then a conventional api/{controller}/{id} route whose id may be left out. Removing the
 * XML formatter makes responses JSON only.
 */
using System.Net.Http.Formatting;
using System.Web.Http;
using Newtonsoft.Json;

namespace RpiMono.Configuration
{
    public class Config
    {
        public static void Register(HttpConfiguration httpConfiguration)
        {
            httpConfiguration.MapHttpAttributeRoutes();
            httpConfiguration.Routes.MapHttpRoute(
                name: "API Default",
                routeTemplate: "api/{controller}/{id}",
                defaults: new {id = RouteParameter.Optional}
            );
            JsonMediaTypeFormatter jsonFormatter = httpConfiguration.Formatters.JsonFormatter;
            // With Objects, each serialized object gets a $id, and a repeated object is written as
            // a $ref to it.
            jsonFormatter.SerializerSettings.PreserveReferencesHandling = PreserveReferencesHandling.Objects;
            httpConfiguration.Formatters.Remove(httpConfiguration.Formatters.XmlFormatter);
            jsonFormatter.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        }
    }
}
