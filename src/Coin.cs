/*
 * A collectible marker whose only working behaviour is removing its own GameObject and crediting 5
 * to the balance.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Coin : MonoBehaviour
{
    
    void Start()
    {
        
    }

    void Update()
    {

    }

    public void Show()
    {
        
        
    }

    private void ShowAnimate()
    {
       
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void GetReward ()
    {
        CurrencyController.CreditBalance(5, true);
    }
}
