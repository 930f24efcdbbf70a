/*
 * Drives a fixed sequence of table events, one per doTest call, through the static
 * RoomView.instance instead of the room field. Step 0 sets table 1 to five seats with seat 1 as
 * the human, fills seats 1 and 2 with sample players and deals a flop. Step 1 deals preflop cards
 * and step 2 shows seat 2's hand. Steps 3 to 8 do nothing, and any later call only logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// mock a table and send some events to draw UI
/// </summary>
public class RoomDebuggerController : MonoBehaviour
{
    RoomView room;
    Button btnTest;

    int step = 0;

    // Use this for initialization
    void Start()
    {
        this.room = this.GetComponent<RoomView>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void doTest()
    {
        switch (this.step)
        {
            case 0:
                RoomView.instance.TableById(1).Size = 5;
                RoomView.instance.TableById(1).HumanSeatId = 1;
                RoomView.instance.TableById(1).SetInfoWithSeat(1, 23423432, "alkdjf", 5000, 0, 0);
                RoomView.instance.TableById(1).SetInfoWithSeat(2, 5000, "guest", 5000, 0, 0);
                RoomView.instance.TableById(1).FlopWithCards(20, 23, 24, 1000);
                break;
            case 1:
                RoomView.instance.TableById(1).PreflopWithCards(50, 30);
                break;
            case 2:
                RoomView.instance.TableById(1).ShowHandWithSeat(2, 40, 32);
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            default:
                Debug.LogWarningFormat("unknown step {0:d}", this.step);
                break;
        }

        // The counter advances on empty and unknown steps too, so every call moves exactly one
        // step forward.
        this.step++;
    }
}
