namespace ZenteTec
{
    /// <summary>
    /// One chat reply as ZenteTecModule.GetChat parses it; every value is kept as text.
    /// </summary>
    class Chat
    {
        public string Id { get; set; }
        public string msg { get; set; }
        public string response { get; set; }
        public string result { get; set; }
    }
}
