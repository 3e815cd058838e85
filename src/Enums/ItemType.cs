// Kinds of after-race rewards, numbered as Define.PresentType (card 3, ticket 10000).
public enum ItemType
{
    CARD = 3,
    LUCKY_TICKET = 10000
}
