/// <summary>
/// Read state of a card episode (Food.readedData); no field is read by the client.
/// </summary>
public class CardReadedData
{
}
