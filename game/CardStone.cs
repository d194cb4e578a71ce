/*
 * Turns a pickup into a card for the shared Cards hand when a qualifying collider touches it. In
 * single-player only "Player" objects collect it; in two-player mode "Enemy" objects collect it
 * too. CardsId 0 asks for a random card, and any other value adds that exact card id. Each pickup
 * then spawns the Cards_add_sprite effect at its own position and destroys itself, even if the
 * hand had no free slot.
 */
using UnityEngine;

public class CardStone : MonoBehaviour {

    public int CardsId;
    Cards Cards_srpt;
    public GameObject Cards_add_sprite;
    void Start () {
        // Looks up the scene object named "Cards" once, so the trigger handler can assume
        // Cards_srpt is set.
        Cards_srpt = GameObject.Find("Cards").GetComponent<Cards>();
    }

  

    void OnTriggerEnter2D(Collider2D coll) {
        if (!Cards_srpt.Two_player)
        {
            if (coll.gameObject.tag == "Player")
            {
                if (CardsId == 0)
                {
                    Cards_srpt.AddCardRandom();    
                    Instantiate(Cards_add_sprite, transform.position, transform.rotation);                                       
                    Destroy(gameObject);                   
                }
                else
                {
                    Cards_srpt.AddCard(CardsId);                
                    Instantiate(Cards_add_sprite, transform.position, transform.rotation);
                    Destroy(gameObject);     
                }
              
            }
        }
        else
        {
            if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Enemy")
            {
                if (CardsId == 0)
                {
                    Cards_srpt.AddCardRandom();
                    Instantiate(Cards_add_sprite, transform.position, transform.rotation);
                    Destroy(gameObject);
                }
                else
                {
                    Cards_srpt.AddCard(CardsId);
                    Instantiate(Cards_add_sprite, transform.position, transform.rotation);
                    Destroy(gameObject);
                }

            }
        }
    }
}
