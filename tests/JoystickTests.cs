/*
 * Writes a joystick prefab as JSON, loads and instantiates it, then calls its pointer handlers
 * directly with made-up events. The Background is 200 wide, so its radius is 100, and handleLimit
 * 0.5 keeps the handle within 0.5 × 100 = 50 of the centre. The input is the pointer offset over
 * the radius, clamped to length 1, and the handle sits at input × radius × handleLimit.
 */
using UnityEngine.EventSystems;

namespace Tests
{
    public sealed class JoystickTests : IDisposable
    {
        /// <summary>
        /// The handle is reached below by child index 0, then 0, which follows the
        /// Background/Handle nesting given here.
        /// </summary>
        private const string Prefab = @"{
  ""name"": ""FixedJoystick"",
  ""components"": [ { ""$type"": ""FixedJoystick"", ""background"": ""#Background"", ""handle"": ""#Background/Handle"", ""handleLimit"": 0.5 } ],
  ""children"": [ {
    ""name"": ""Background"",
    ""components"": [ { ""$type"": ""UnityEngine.RectTransform"", ""sizeDelta"": { ""x"": 200, ""y"": 200 } } ],
    ""children"": [ { ""name"": ""Handle"", ""components"": [ { ""$type"": ""UnityEngine.RectTransform"" } ] } ]
  } ]
}";

        private readonly string folder = Directory.CreateTempSubdirectory("joystick-tests").FullName;

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void InputFollowsTheDragAndTheHandleStopsAtItsLimit()
        {
            File.WriteAllText(Path.Combine(folder, "FixedJoystick.json"), Prefab);
            EngineLoop.Setup(folder, folder);
            var joystick = Object.Instantiate(Resources.Load<FixedJoystick>("FixedJoystick"));
            var handle = (RectTransform)joystick.transform.GetChild(0).GetChild(0);

            // (50, 0) is 50 / 100 = 0.5 of the radius out; the handle moves 0.5 × 100 × 0.5 = 25.
            joystick.OnPointerDown(new PointerEventData { position = new Vector2(50f, 0f) });
            Assert.Equal(new Vector2(0.5f, 0f), joystick.InputVector);
            Assert.Equal(new Vector2(25f, 0f), handle.anchoredPosition);

            // (0, -300) is three radii out; the input is clamped to length 1 and the handle to 1 ×
            // 100 × 0.5 = 50.
            joystick.OnDrag(new PointerEventData { position = new Vector2(0f, -300f) });
            Assert.Equal(new Vector2(0f, -1f), joystick.InputVector);
            Assert.Equal(new Vector2(0f, -50f), handle.anchoredPosition);

            // Release needs no position: input and handle both go back to zero.
            joystick.OnPointerUp(new PointerEventData());
            Assert.Equal(Vector2.zero, joystick.InputVector);
            Assert.Equal(Vector2.zero, handle.anchoredPosition);
        }
    }
}
