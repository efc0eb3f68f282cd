namespace TelreTia
{
    public class TelreTiaItem
    {
        public float size;
        public string pivot;
        public float duration;
        public string path;
        public int prize;
        public string ios_link;
        public string android_link;
    }
}
