/*
 * Runs a conveyor of cards. After a 7.5-second delay, SpawnCards tries every four seconds to
 * create one card at startPosition. The card is picked at random from six prefabs, never the one
 * picked last, and the turn is skipped if a "Card"-tagged collider sits 100 units to the left.
 * Each new card gets its own MoveCard coroutine, which slides it left at 100 units per second to
 * endPosition and halts it while another card is just ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 传送带 : MonoBehaviour
{
    public GameObject cardPrefab1;
    public GameObject cardPrefab2;
    public GameObject cardPrefab3;
    public GameObject cardPrefab4;
    public GameObject cardPrefab6;
    public GameObject cardPrefab7;
    /// <summary>
    /// Remembered so the next pick can exclude it; null only before the first spawn.
    /// </summary>
    private GameObject lastCardPrefab;

    private Vector3 startPosition = new Vector3(420, 462, 0);
    private Vector3 endPosition = new Vector3(-422, 462, 0);
    private float speed = 100f;
    private float spawnInterval = 4f;
    private float detectionDistance = 3f;
    private float spawnDetectionDistance = 100f;
    private int nextId;

    void Start()
    {
        StartCoroutine(InitialDelay());
    }

    IEnumerator InitialDelay()
    {
        yield return new WaitForSeconds(7.5f);
        StartCoroutine(SpawnCards());
    }

    IEnumerator SpawnCards()
    {
        while (true)
        {
            // The probe is at (320, 462), 100 units left of the spawn point, with a radius of 0.1.
            Vector2 checkPosition = startPosition + Vector3.left * spawnDetectionDistance;
            Collider2D[] colliders = Physics2D.OverlapCircleAll(checkPosition, 0.1f);
            bool canSpawn = true;

            foreach (var collider in colliders)
            {
                if (collider.gameObject.CompareTag("Card"))
                {
                    canSpawn = false;
                    break;
                }
            }

            if (canSpawn)
            {
                List<GameObject> availablePlants = new List<GameObject> { cardPrefab1, cardPrefab2, cardPrefab3, cardPrefab4, cardPrefab6, cardPrefab7 };

                // Removing the last pick leaves five choices, so the same prefab never appears
                // twice in a row.
                if (lastCardPrefab != null)
                {
                    availablePlants.Remove(lastCardPrefab);
                }

                // The integer overload excludes the upper bound, so the index runs from 0 to Count
                // − 1.
                int randomIndex = Random.Range(0, availablePlants.Count);
                GameObject selectedPlantPrefab = availablePlants[randomIndex];
                lastCardPrefab = selectedPlantPrefab;

                GameObject card = Instantiate(selectedPlantPrefab, startPosition, Quaternion.identity);
                // Both probes look for this tag, so cards block each other only once tagged.
                card.tag = "Card";
                卡牌 cardComponent = card.GetComponent<卡牌>();
                cardComponent.id = nextId++;
                StartCoroutine(MoveCard(card));
            }
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    IEnumerator MoveCard(GameObject card)
    {
        bool isStopped = false;

        // The loop ends when the card is destroyed or comes within 0.1 of endPosition; the card is
        // left there.
        while (card != null && Vector3.Distance(card.transform.position, endPosition) > 0.1f)
        {
            if (!isStopped)
            {
                // Probes a point three units ahead of the card with a 0.1 radius, ignoring the
                // card's own collider. The stopped branch below repeats the same probe and resumes
                // movement in the first frame the spot is clear.
                Vector2 checkPosition = card.transform.position + Vector3.left * detectionDistance;
                Collider2D[] colliders = Physics2D.OverlapCircleAll(checkPosition, 0.1f);

                foreach (var collider in colliders)
                {
                    if (collider.gameObject.CompareTag("Card") && collider.gameObject != card)
                    {
                        isStopped = true;
                        break;
                    }
                }
            }
            else
            {
                Vector2 checkPosition = card.transform.position + Vector3.left * detectionDistance;
                Collider2D[] colliders = Physics2D.OverlapCircleAll(checkPosition, 0.1f);
                bool canMove = true;

                foreach (var collider in colliders)
                {
                    if (collider.gameObject.CompareTag("Card") && collider.gameObject != card)
                    {
                        canMove = false;
                        break;
                    }
                }

                if (canMove)
                {
                    isStopped = false;
                }
            }

            if (!isStopped && card != null)
            {
                // MoveTowards never passes endPosition, so the card stops exactly on it.
                card.transform.position = Vector3.MoveTowards(card.transform.position, endPosition, speed * Time.deltaTime);
            }

            yield return null;
        }
    }
}
