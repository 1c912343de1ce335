// Stand-in for Unity's Font (UnityEngine): a face with no glyph data. A character has an advance
// only once RequestCharactersInTexture has put it in: half the size for ASCII, the full size else.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic,
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class Font : Object
    {
        readonly HashSet<(char, int, FontStyle)> inTexture = new HashSet<(char, int, FontStyle)>();

        public Font(string name) { this.name = name; }

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            foreach (char c in characters) inTexture.Add((c, size, style));
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = new CharacterInfo();
            if (!inTexture.Contains((ch, size, style))) return false;
            info.advance = ch < 128 ? size / 2 : size;
            return true;
        }
    }
}
