using System;
using Plugin.Model;

namespace Plugin.Common
{
    public class WordingManagerInstance
    {
        public void WordingChanged(LanguageEnum language, bool wordIdDraw) => throw new NotImplementedException();

        public string GetWordingById(int id) => throw new NotImplementedException();

        public string GetWordingById(int id, bool wordIdDraw) => throw new NotImplementedException();

        public string GetCustomWords(int no) => throw new NotImplementedException();
    }
}
