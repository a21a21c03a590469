/*
 * Holds one player body in a public field that can be reassigned after construction.
 */
using UnityEngine;

namespace Valdalia
{
    public class StopLangolierSignal
    {
        public IPlayerBody playerBody;

        public StopLangolierSignal(IPlayerBody body)
        {
            playerBody = body;
        }
    }
}
