namespace Valdalia
{
    public interface IBodyDestroyer
    {
        void DestroyEnemyBody(IPlayerBody destroyableBody, ValdaliaPlayer player);

        void DestroyEnemyBody(IPlayerBody destroyableBody, IPlayerBody destroyer);

        /// <summary>
        /// For deaths with no killing player; the name may be empty.
        /// </summary>
        void DestroyEnemyBody(IPlayerBody destroyableBody, string destroyerName);

        void DestroyOwnBody(IPlayerBody destroyableBody);
    }
}
