using System;
using System.Collections.Generic;
using Plugin.Model;

namespace TORVEZA.Lantedor
{
    public class LantedorHttpManager
    {
        public static LantedorHttpManager Instance { get; } = new LantedorHttpManager();

        public void BeginQueryCameraList(string ip, string port, string username, string password, Action<List<WPFLantedorCamera>, bool> callBack) => throw new NotImplementedException();
    }
}
