/// <summary>
/// The player's card deck (TStage.deck); no field is read by the client.
/// </summary>
public class TUserCardDeck
{
}
