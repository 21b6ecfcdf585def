/*
 * Unit checks of extension helpers and small components. Each is built on a new GameObject or a
 * plain value, then read back right away or after stepping frames or physics. WebSocketException
 * has only non-public constructors, so it is built by reflection from the game assembly.
 * InterpolatedTransform is paired with a small mover that shifts one unit per physics step, so the
 * interpolated position can be predicted exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The first commit's helpers: dictionary merging, enum parsing, AddOnce, rotation, explosion
    /// force, Destroyer, and WebSocketException's message.
    /// </summary>
    public class HelperTests : EngineTest
    {
        /// <summary>
        /// A concrete subclass gives a one-argument UnityEvent for testing AddOnce's generic
        /// overload.
        /// </summary>
        private sealed class IntEvent : UnityEvent<int>
        {
        }

        private static Dictionary<string, object> Settings(int a, int x)
        {
            // The shape is a top-level "a" plus a nested "sub" dictionary holding "x", so the
            // merge depth can be seen at both levels.
            return new Dictionary<string, object> { ["a"] = a, ["sub"] = new Dictionary<string, object> { ["x"] = x } };
        }

        [Fact]
        public void Merge_KeepsExistingValues_MergeOverwriteReplacesThem_OneNestedLevelDown()
        {
            Dictionary<string, object> other = Settings(2, 2);
            // After this, other holds a = 2, b = 3 and sub with x = 2 and y = 3.
            other["b"] = 3;
            ((IDictionary<string, object>)other["sub"])["y"] = 3;

            Dictionary<string, object> kept = Settings(1, 1);
            kept.Merge(other, 1);
            var keptSub = (IDictionary<string, object>)kept["sub"];
            // Merge with one level keeps a = 1 and adds b = 3. Inside sub it keeps x = 1 and adds
            // y = 3.
            Assert.Equal(new object[] { 1, 3, 1, 3 }, new[] { kept["a"], kept["b"], keptSub["x"], keptSub["y"] });

            Dictionary<string, object> overwritten = Settings(1, 1);
            object sub = overwritten["sub"];
            overwritten.MergeOverwrite(other, 1);
            var overwrittenSub = (IDictionary<string, object>)overwritten["sub"];
            // MergeOverwrite with one level writes into the existing nested dictionary instead of
            // swapping it out. Its values become a = 2, b = 3, x = 2 and y = 3.
            Assert.Same(sub, overwrittenSub);
            Assert.Equal(new object[] { 2, 3, 2, 3 }, new[] { overwritten["a"], overwritten["b"], overwrittenSub["x"], overwrittenSub["y"] });

            // With no level to spend, the nested dictionary is replaced whole.
            Dictionary<string, object> flat = Settings(1, 1);
            flat.MergeOverwrite(other);
            // Because the reference is shared, later changes to other's sub also show through
            // flat.
            Assert.Same(other["sub"], flat["sub"]);
        }

        [Fact]
        public void ToEnum_CastsDefinedValues_FallsBackOrThrowsForOthers()
        {
            // 2 is a defined UserGender and converts directly. 7 is not defined, so the overload
            // with a fallback returns Male and the one without throws.
            Assert.Equal(UserGender.Female, 2.ToEnum<UserGender>());
            Assert.Equal(UserGender.Male, 7.ToEnum(UserGender.Male));
            Assert.Throws<InvalidOperationException>(() => 7.ToEnum<UserGender>());
            Assert.Throws<InvalidOperationException>(() => 1.ToEnum(0, false));
        }

        [Fact]
        public void AddOnce_FiresOnce_EvenWhenTheCallbackInvokesTheEventAgain()
        {
            UnityEvent clicked = new UnityEvent();
            int calls = 0;
            // The callback re-invokes the event while it runs, up to four more times.
            clicked.AddOnce(() =>
            {
                calls++;
                if (calls < 5) { clicked.Invoke(); }
            });
            clicked.Invoke();
            clicked.Invoke();
            // Neither the nested Invoke calls nor the second outer Invoke runs the callback again.
            Assert.Equal(1, calls);

            IntEvent changed = new IntEvent();
            var values = new List<int>();
            // The generic overload passes the argument through, so only the first value, 4, is
            // recorded.
            changed.AddOnce(values.Add);
            changed.Invoke(4);
            changed.Invoke(5);
            Assert.Equal(new[] { 4 }, values);
        }

        [Fact]
        public void Rotation_ReadsBackBetween0And360()
        {
            Transform gun = new GameObject("Gun").transform;
            // -90 reads back as 270. Adding 100 gives 370, which wraps to 10.
            gun.SetRotation(-90f);
            Assert.Equal(270f, gun.GetRotation(), 3);
            gun.AddRotation(100f);
            Assert.Equal(10f, gun.GetRotation(), 3);
        }

        [Fact]
        public void AddExplosionForce_ScalesByWearoff_AndBeyondTheRadiusOnlyLifts()
        {
            Rigidbody2D near = new GameObject("Near").AddComponent<Rigidbody2D>();
            near.transform.position = new Vector3(3f, 0f, 0f);
            // At distance 3 inside radius 4, the returned wearoff of 0.25 matches 1 - 3/4.
            Assert.Equal(0.25f, near.AddExplosionForce(2f, Vector3.zero, 4f), 4);
            Assert.Equal(1.5f, near.velocity.x, 4);

            Rigidbody2D far = new GameObject("Far").AddComponent<Rigidbody2D>();
            far.transform.position = new Vector3(5f, 0f, 0f);
            // At distance 5, the body is beyond radius 4. It gets no push along x, and its y
            // velocity equals a force of 7.5 applied over one fixed step on its mass.
            far.AddExplosionForce(10f, Vector3.zero, 4f, 1f);
            Assert.Equal(0f, far.velocity.x, 4);
            Assert.Equal(7.5f * Time.fixedDeltaTime / far.mass, far.velocity.y, 4);
        }

        [Fact]
        public void Destroyer_RemovesItsObjectWhenTheCountdownEnds()
        {
            GameObject effect = new GameObject("Effect");
            effect.AddComponent<Destroyer>().countdown = 0.5f;
            Frames(20);
            // Comparing with == null relies on Unity's overloaded equality, which reports a
            // destroyed object as null.
            Assert.False(effect == null);
            Frames(6);
            Assert.True(effect == null);
        }

        private static Exception NewWebSocketException(Type[] types, params object[] args)
        {
            // The true flag makes GetType throw if the type is absent instead of returning null.
            Type type = typeof(LoginUiActor).Assembly.GetType("WebSocketSharp.WebSocketException", true);
            // Only non-public instance constructors with exactly these parameter types are
            // matched.
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, types, null);
            return (Exception)ctor.Invoke(args);
        }

        [Fact]
        public void WebSocketException_TakesItsMessageFromItsCodeUnlessGivenOne()
        {
            Type code = typeof(LoginUiActor).Assembly.GetType("WebSocketSharp.WebSocketException", true)
                .GetProperty("Code").PropertyType;
            Type[] codeAndMessage = { code, typeof(string) };

            Assert.Equal("A message was larger than the receiving side can handle.",
                NewWebSocketException(codeAndMessage, Enum.Parse(code, "TooBig"), null).Message);
            Assert.Equal("Bye", NewWebSocketException(codeAndMessage, Enum.Parse(code, "Away"), "Bye").Message);
            // The parameterless constructor has its own default text.
            Assert.Equal("The link was lost before any closing handshake took place.", NewWebSocketException(Type.EmptyTypes).Message);
        }
    
        [Fact]
        public void RecursiveSetters_ReachDescendants_GetOrAddAddsOnce_ToHexDropsAlpha()
        {
            GameObject root = new GameObject("root");
            GameObject hidden = new GameObject("hidden");
            hidden.transform.SetParent(root.transform);
            SpriteRenderer hiddenRenderer = hidden.AddComponent<SpriteRenderer>();
            hidden.SetActive(false);
            // The root has no SpriteRenderer yet, so this call adds one. The later call returns
            // the same component.
            SpriteRenderer rootRenderer = root.GetOrAddComponent<SpriteRenderer>();

            root.SetLayerRecursively(8);
            root.SetVisualRecursively(false);

            // The layer reaches the inactive child.
            Assert.Equal(8, hidden.layer);
            Assert.False(rootRenderer.enabled);
            // The visual switch turns off the root's renderer but leaves the inactive child's
            // renderer enabled.
            Assert.True(hiddenRenderer.enabled);
            Assert.Same(rootRenderer, root.GetOrAddComponent<SpriteRenderer>());
            // Alpha 64 is dropped, so only the red, green and blue bytes appear.
            Assert.Equal("#FF8000", new Color32(255, 128, 0, 64).ToHex());
        }

        /// <summary>
        /// A mover between InterpolatedTransform and its updater moves one unit a physics step;
        /// halfway through the next step the object shows halfway between the last two steps.
        /// </summary>
        [Fact]
        public void InterpolatedTransform_ShowsTheObjectBetweenTheLastTwoPhysicsSteps()
        {
            GameObject moving = new GameObject("moving");
            moving.AddComponent<InterpolatedTransform>();
            moving.AddComponent<StepMover>();
            moving.AddComponent<InterpolatedTransformUpdater>();

            // With 0.02-second physics steps, 0.03 seconds is one step plus half of the next, so x
            // shows halfway between 0 and 1.
            Engine.Step(0.03f);
            float first = moving.transform.position.x;
            // Another 0.02 seconds brings the total to 0.05, half past the second step, so x shows
            // halfway between 1 and 2.
            Engine.Step(0.02f);

            Assert.Equal(0.5f, first, 3);
            Assert.Equal(1.5f, moving.transform.position.x, 3);
        }

        private sealed class StepMover : MonoBehaviour
        {
            private void FixedUpdate()
            {
                transform.position = transform.position + new Vector3(1f, 0f, 0f);
            }
        }
    }
}
