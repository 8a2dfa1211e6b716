namespace Plugin.Message
{
    public class GetMilestoneCameraDataEvent
    {
        public string IpAddress { get; set; }
        public string Token { get; set; }
        public object Credentials { get; set; }
    }
}
