// Stand-in for GameSparks.Core.GSTypedRequest (GameSparks SDK): builds a request and sends it to GSBackend.
using System;

namespace GameSparks.Core
{
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        private readonly GSRequestData _request = new GSRequestData();
        private readonly Func<GSData, TResponse> _wrap;

        protected GSTypedRequest(string requestClass, Func<GSData, TResponse> wrap)
        {
            _request.BaseData["@class"] = "." + requestClass;
            _wrap = wrap;
        }

        /// <summary>The callback gets the response whether it has errors or not.</summary>
        public void Send(Action<TResponse> callback)
        {
            Send(callback, callback);
        }

        public void Send(Action<TResponse> success, Action<TResponse> error)
        {
            // The response is built from GSBackend.Answer and handed to the callback before Send
            // returns, unlike the SDK, which sends the request to the GameSparks service and calls
            // back later.
            TResponse response = _wrap(GSBackend.Answer(_request));
            Action<TResponse> callback = response.HasErrors ? error : success;
            if (callback != null)
            {
                callback(response);
            }
        }

        protected TRequest Set(string key, object value)
        {
            _request.BaseData[key] = value is GSData data ? data.BaseData : value;
            return (TRequest)this;
        }
    }
}
