using UnityEngine;

/// <summary>
/// The lobby's shop (card pack) page, entry LobbyPageList.PageIndex.Shop of the page list. The
/// card pack reward hands it to the pack result popup.
/// </summary>
public class PageShop : MonoBehaviour
{
}
