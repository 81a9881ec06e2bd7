using LitJson;

namespace miderel
{
    public static class JsonDataExtensions
    {
        public static string ValueAsString(this JsonData data) => (string)data;
    }
}
