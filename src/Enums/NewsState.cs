// News screen: the list or one article.
public enum NewsState
{
    NewsList,
    NewsDetail
}
