namespace Valdalia
{
    /// <summary>
    /// Plays the pick-up sound for every item that enters the local player's inventory.
    /// </summary>
    public class AudioPickUpHandler
    {
        public void OnItemAdded(InventoryDataClient inventoryDataClient)
        {
            SoundManager.Instance.Play(SoundType.SFX.PickUp);
        }
    }
}
