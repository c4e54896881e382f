using UnityEngine;

public class AttackExample : Attack
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public override void GameOver()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Overrides must call the base method, or the GameOver subscription is lost.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
    }
}
