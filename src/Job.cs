// Unit job; ToString() is the localization key
public enum Job
{
    저주,
    상인,
    분쇄자,
    정비사,
    전사,
    속도광,
    초월자
}
