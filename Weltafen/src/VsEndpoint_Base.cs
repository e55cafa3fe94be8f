/*
 * Shared JSON-RPC transport for the endpoint classes. BuildJSONRequest stamps the protocol
 * version, id and method, and each MakeRpcRequest variant sends the request as a coroutine. On
 * success a variant deserializes the body and hands it to an endpoint's handler, which then calls
 * the caller's callback. On network or HTTP errors the variant calls the caller's callback
 * directly with a failed NetRequestStatus and the handler is skipped. The variants differ in how
 * much of the error body they read and in the shape of result they pass.
 */
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Weltafen
{
    public class VsEndpoint_Base
    {
        /// <summary>
        /// Handler signatures. Each receives the deserialized body and the caller's callback and
        /// must invoke that callback itself.
        /// </summary>
        protected delegate void RpcResponseHandlerStatus<T>(T response, CallbackRpcResultStatus callback);
        protected delegate void RpcResponseHandlerStruct<T>(JSONResponse<T> response, CallbackRpcResultStruct<T> callback);
        protected delegate void RpcResponseHandlerBool<T>(T response, CallbackRpcResultBool callback);
        protected delegate void RpcResponseHandlerPage<T, P>(T response, CallbackRpcResultPage<P> callback);
        protected delegate void RpcResponseHandlerCustom<T>(T response, CallbackRpcResultStruct<T> callback);

        /// <summary>
        /// UnityWebRequest.timeout is in seconds, so requests are aborted after 30 seconds.
        /// </summary>
        private static int TIMEOUT_DURATION = 30;
        /// <summary>
        /// The request's error text is compared with this string to choose the timeout branch.
        /// </summary>
        public static string TIMEOUT_ERRMSG = "Request timeout";

        /// <summary>
        /// Status variant. T is the whole response type, for example
        /// JSONResponse&lt;JSONResultSession&gt;.
        /// </summary>
        protected static IEnumerator MakeRpcRequestStatus<T>(object requestObj, RpcResponseHandlerStatus<T> responseHandler, CallbackRpcResultStatus callback)
        {
            UnityWebRequest www_request = VsJson.PrepJsonRequest(requestObj);
            www_request.timeout = TIMEOUT_DURATION;
            yield return www_request.SendWebRequest();

            if (www_request.isNetworkError || www_request.isHttpError)
            {
                VsLogger.Log(www_request.error);
                // A timeout gets a failed status with the error text as its message and no code
                // set.
                if (www_request.error == TIMEOUT_ERRMSG)
                {
                    var result = new NetRequestStatus();
                    result.requestFailed = true;
                    result.error = new NetRequestStatus.Error();
                    result.error.message = www_request.error;
                    callback.Invoke(result);
                }
                else
                {
					try
					{
                        // assume response is a valid Json blob from session server
                        NetRequestStatus errResult = JsonConvert.DeserializeObject<NetRequestStatus>(www_request.downloadHandler.text);
						callback.Invoke(errResult);
					}
					catch (System.Exception e)
					{
                        var result = new NetRequestStatus();
                        result.requestFailed = true;
                        result.error = new NetRequestStatus.Error();
                        result.error.message = www_request.error;
                        callback.Invoke(result);
						Debug.LogError(e.Message);
					}
                }
            }
            else
            {
                VsLogger.Log(www_request.downloadHandler.text);

                // The body is deserialized as T and handed to the handler, which decides success
                // from the response's own error field.
                T response = JsonConvert.DeserializeObject<T>(www_request.downloadHandler.text);
                responseHandler.Invoke(response, callback);
            }
        }

        /// <summary>
        /// Bool variant. Errors always send false and never read the body.
        /// </summary>
        protected static IEnumerator MakeRpcRequestBool<T, P>(object requestObj, RpcResponseHandlerBool<T> responseHandler, CallbackRpcResultBool callback)
        {
            UnityWebRequest www_request = VsJson.PrepJsonRequest(requestObj);
            www_request.timeout = TIMEOUT_DURATION;
            yield return www_request.SendWebRequest();

            if (www_request.isNetworkError || www_request.isHttpError)
            {
                VsLogger.Log(www_request.error);
				var result = new NetRequestStatus();
				result.requestFailed = true;
                // An error object is attached only on timeout; for other failures error is left
                // unset and only requestFailed is true.
                if (www_request.error == TIMEOUT_ERRMSG)
                {
                    result.error = new NetRequestStatus.Error();
                    result.error.message = www_request.error;
                }
                callback.Invoke(result, false);
            }
            else
            {
                T response = JsonConvert.DeserializeObject<T>(www_request.downloadHandler.text);
                responseHandler.Invoke(response, callback);
            }
        }

        /// <summary>
        /// Struct variant. The handler receives JSONResponse&lt;T&gt;, so endpoints pass only the
        /// inner result type.
        /// </summary>
        protected static IEnumerator MakeRpcRequestStruct<T>(object requestObj, RpcResponseHandlerStruct<T> responseHandler, CallbackRpcResultStruct<T> callback)
        {
            UnityWebRequest www_request = VsJson.PrepJsonRequest(requestObj);
            www_request.timeout = TIMEOUT_DURATION;
            yield return www_request.SendWebRequest();

            if (www_request.isNetworkError || www_request.isHttpError)
            {
                VsLogger.Log(www_request.error);

				JSONResponse<T> response_result;
                // A new, empty response is used only to supply a default result for the error
                // callbacks.
                response_result = new JSONResponse<T>();

				if (www_request.error == TIMEOUT_ERRMSG)
				{
                    var result = new NetRequestStatus();
                    result.requestFailed = true;
                    result.error = new NetRequestStatus.Error();
                    result.error.message = www_request.error;
                    callback.Invoke(result, response_result.result);
                }
                else
                {
					try
					{
                        // assume response is a valid Json blob from session server
                        NetRequestStatus result = JsonConvert.DeserializeObject<NetRequestStatus>(www_request.downloadHandler.text);
                        // Logs the server's code and message with Time.time before passing the
                        // parsed status to the caller.
                        VsLogger.Error("API error code: " + result.error.code + " message: " + result.error.message + " " + Time.time);
                        callback.Invoke(result, response_result.result);
					}
					catch (System.Exception e)
					{
                        var result = new NetRequestStatus();
                        result.requestFailed = true;
                        result.error = new NetRequestStatus.Error();
                        result.error.message = www_request.error;
                        callback.Invoke(result, response_result.result);
						Debug.LogError(e.Message);
					}
                }
            }
            else
            {
                VsLogger.Log(www_request.downloadHandler.text);

                JSONResponse<T> response = JsonConvert.DeserializeObject<JSONResponse<T>>(www_request.downloadHandler.text);
                responseHandler.Invoke(response, callback);
            }
        }

        /// <summary>
        /// Custom variant. Error handling matches the struct variant, but on success the body is
        /// deserialized as a bare T, not wrapped in JSONResponse.
        /// </summary>
        protected static IEnumerator MakeRpcRequestCustom<T>(object requestObj, RpcResponseHandlerCustom<T> responseHandler, CallbackRpcResultStruct<T> callback)
        {
            UnityWebRequest www_request = VsJson.PrepJsonRequest(requestObj);
            www_request.timeout = TIMEOUT_DURATION;
            yield return www_request.SendWebRequest();

            if (www_request.isNetworkError || www_request.isHttpError)
            {
                VsLogger.Log(www_request.error);

                JSONResponse<T> response_result;
                response_result = new JSONResponse<T>();

                if (www_request.error == TIMEOUT_ERRMSG)
                {
                    var result = new NetRequestStatus();
                    result.requestFailed = true;
                    result.error = new NetRequestStatus.Error();
                    result.error.message = www_request.error;
                    callback.Invoke(result, response_result.result);
                }
                else
                {
                    try
                    {
                        // assume response is a valid Json blob from session server
                        NetRequestStatus result = JsonConvert.DeserializeObject<NetRequestStatus>(www_request.downloadHandler.text);
                        VsLogger.Error("API error code: " + result.error.code + " message: " + result.error.message + " " + Time.time);
                        callback.Invoke(result, response_result.result);
                    }
                    catch (System.Exception e)
                    {
                        var result = new NetRequestStatus();
                        result.requestFailed = true;
                        result.error = new NetRequestStatus.Error();
                        result.error.message = www_request.error;
                        callback.Invoke(result, response_result.result);
                        Debug.LogError(e.Message);
                    }
                }
            }
            else
            {
                VsLogger.Log(www_request.downloadHandler.text);
                // Parsed directly as T, so the body must match T's shape at the top level.
                T response = JsonConvert.DeserializeObject<T>(www_request.downloadHandler.text);
                responseHandler.Invoke(response, callback);
            }
        }

        /// <summary>
        /// Page variant. T is the whole response and P is the collection element type; errors pass
        /// default(JSONResultCollection&lt;P&gt;) and never read the body.
        /// </summary>
        protected static IEnumerator MakeRpcRequestPage<T, P>(object requestObj, RpcResponseHandlerPage<T, P> responseHandler, CallbackRpcResultPage<P> callback)
        {
            UnityWebRequest www_request = VsJson.PrepJsonRequest(requestObj);
            www_request.timeout = TIMEOUT_DURATION;
            yield return www_request.SendWebRequest();

            if (www_request.isNetworkError || www_request.isHttpError)
            {
                VsLogger.Log(www_request.error);

                var result = new NetRequestStatus();
                result.requestFailed = true;
                // As in the bool variant, an error object is set only on timeout.
                if (www_request.error == TIMEOUT_ERRMSG)
                {
					result.error = new NetRequestStatus.Error();
					result.error.message = www_request.error;
				}
                callback.Invoke( result, default(JSONResultCollection<P>) );
            }
            else
            {
                VsLogger.Log(www_request.downloadHandler.text);

                T response = JsonConvert.DeserializeObject<T>(www_request.downloadHandler.text);
                responseHandler.Invoke(response, callback );
            }
        }

        public static JSONRequest<T> BuildJSONRequest<T>( VsEndpointIdentity _vsEndpointIdentity )
        {
            string endpoint = VersusManager.Singleton.GetEndpointFromIdentity(_vsEndpointIdentity);

            JSONRequest<T> req = new JSONRequest<T>();

            req.jsonrpc = "2.0";
            req.id = VersusManager.Singleton.ApplicationId;
            req.method = endpoint;

            return req;
        }
    }
}
