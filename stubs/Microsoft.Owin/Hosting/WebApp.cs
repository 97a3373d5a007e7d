// Small stand-in for the unserved Microsoft.Owin.Hosting library: starts an HttpListener host for a startup action.
using System;
using System.Collections.Generic;
using System.Net.Http;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// Builds the middleware chain the startup registers and serves it on <paramref name="url"/>
        /// until the returned object is disposed.
        /// </summary>
        public static IDisposable Start(string url, Action<IAppBuilder> startup)
        {
            var builder = new AppBuilder();
            startup(builder);
            return new HttpListenerHost(url, builder.Build());
        }

        private sealed class AppBuilder : IAppBuilder
        {
            private readonly List<Tuple<object, object[]>> _middleware = new List<Tuple<object, object[]>>();

            public IAppBuilder Use(object middleware, params object[] args)
            {
                _middleware.Add(Tuple.Create(middleware, args));
                return this;
            }

            /// <summary>
            /// Builds the chain from its end, so each middleware is made with the one after it;
            /// a request that passes the last one is answered 404.
            /// </summary>
            public OwinMiddleware Build()
            {
                OwinMiddleware next = new NotFound();
                for (var i = _middleware.Count - 1; i >= 0; i--)
                {
                    var middleware = _middleware[i].Item1;
                    var args = _middleware[i].Item2;
                    if (middleware is HttpMessageHandler handler)
                    {
                        next = new WebApiAdapter(next, handler);
                    }
                    else if (middleware is Type type)
                    {
                        var ctorArgs = new object[args.Length + 1];
                        ctorArgs[0] = next;
                        args.CopyTo(ctorArgs, 1);
                        next = (OwinMiddleware)Activator.CreateInstance(type, ctorArgs);
                    }
                    else
                    {
                        throw new NotSupportedException("Middleware of type " + middleware.GetType() + " is not supported.");
                    }
                }
                return next;
            }
        }

        private sealed class NotFound : OwinMiddleware
        {
            public NotFound() : base(null)
            {
            }

            public override System.Threading.Tasks.Task Invoke(IOwinContext context)
            {
                context.Response.StatusCode = 404;
                return System.Threading.Tasks.Task.CompletedTask;
            }
        }
    }
}
