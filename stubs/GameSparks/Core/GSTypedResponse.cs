// Stand-in for GameSparks.Core.GSTypedResponse (GameSparks SDK): a response (or an item of one) over its JSON data.
namespace GameSparks.Core
{
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data;
        }

        public GSData BaseData => response;

        public string JSONString => response.JSON;

        public bool HasErrors => response.ContainsKey("error");

        public GSData Errors => response.GetGSData("error");

        public GSData ScriptData => response.GetGSData("scriptData");
    }
}
