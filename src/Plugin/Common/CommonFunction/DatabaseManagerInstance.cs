using System;

namespace Plugin.Common
{
    public class DatabaseManagerInstance
    {
        public Tuple<string, string> GetUserCamera() => throw new NotImplementedException();

        public void CreateAndUpdateUserCamera(string userName, string password) => throw new NotImplementedException();

        public void DeleteUserCamera() => throw new NotImplementedException();
    }
}
