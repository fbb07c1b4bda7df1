// Stand-in for the OWIN self-host packages (Owin, Microsoft.Owin.Hosting, Microsoft.Owin.Host.HttpListener,
// Microsoft.AspNet.WebApi.Owin), which no registry here serves: only the members src/ calls, hosting
// Web API's own HttpServer on System.Net.HttpListener.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Owin;

namespace Owin
{
    public interface IAppBuilder
    {
        IAppBuilder Use(HttpMessageHandler handler);
    }

    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            return app.Use(new HttpServer(configuration));
        }
    }
}

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        class AppBuilder : IAppBuilder
        {
            public HttpMessageInvoker Invoker;

            /// <summary>
            /// Each call replaces the stored invoker, so only the last handler serves requests; the
            /// real IAppBuilder.Use chains every middleware into a pipeline.
            /// </summary>
            public IAppBuilder Use(HttpMessageHandler handler)
            {
                Invoker = new HttpMessageInvoker(handler);
                return this;
            }
        }

        public static IDisposable Start<TStartup>(string url)
        {
            AppBuilder app = new AppBuilder();
            typeof(TStartup).GetMethod("Configuration").Invoke(Activator.CreateInstance<TStartup>(), new object[] {app});
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    Serve(app.Invoker, context);
                }
            }) {IsBackground = true}.Start();
            return listener;
        }

        static async void Serve(HttpMessageInvoker invoker, HttpListenerContext context)
        {
            // No request body is forwarded, and Content-Type is the only response header copied
            // back, unlike the real host.
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
            foreach (string name in context.Request.Headers)
            {
                request.Headers.TryAddWithoutValidation(name, context.Request.Headers.GetValues(name));
            }
            HttpResponseMessage response = await invoker.SendAsync(request, CancellationToken.None);
            context.Response.StatusCode = (int) response.StatusCode;
            if (response.Content != null)
            {
                context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }
}
