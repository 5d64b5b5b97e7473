// Unit team; ToString() is the localization key
public enum team
{
    저승,
    던전,
    판타지,
    이계인,
    연주자,
    함정,
    황야,
    기사,
    이상현상
}
