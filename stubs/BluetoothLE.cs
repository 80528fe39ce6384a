// Stand-in for the Bluetooth LE plug-in (BluetoothLEHardwareInterface, BluetoothDeviceScript) and
// for the toy car it talks to. The host advertises a car (services FFE5 and FFE0) and sends its
// frames; a running scan reports each car, a write is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BluetoothDeviceScript : MonoBehaviour { }

public static class BluetoothLEHardwareInterface
{
	internal static readonly List<(string name, string address)> cars = new List<(string, string)>();
	internal static Action<string, string, int, byte[]> scanning;
	internal static Action<string, byte[]> subscribed;

	public static BluetoothDeviceScript Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
	{
		var receiver = new GameObject("BluetoothLEReceiver");
		UnityEngine.Object.DontDestroyOnLoad(receiver);
		return receiver.AddComponent<BluetoothDeviceScript>();
	}

	public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action, Action<string, string, int, byte[]> actionAdvertisingInfo)
	{
		scanning = actionAdvertisingInfo;
		foreach (var car in cars.ToArray()) scanning?.Invoke(car.address, car.name, -50, new byte[0]);
	}

	public static void StopScan() => scanning = null;

	public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction, Action<string> disconnectAction)
	{
		if (!cars.Exists(car => car.address == name)) return;
		Debug.Log("BLE connected " + name);
		connectAction?.Invoke(name);
		serviceAction?.Invoke(name, "FFE5");
		serviceAction?.Invoke(name, "FFE0");
	}

	public static void WriteCharacteristic(string name, string service, string characteristic, byte[] data, int length, bool withResponse, Action<string> action) =>
		Debug.Log("BLE write " + service + "/" + characteristic + ": " + BitConverter.ToString(data, 0, length).Replace('-', ' '));

	public static void SubscribeCharacteristic(string name, string service, string characteristic, Action<string> notificationAction, Action<string, byte[]> action)
	{
		Debug.Log("BLE subscribe " + service + "/" + characteristic);
		subscribed = action;
	}

	// Host: a car advertises.
	public static void AddCar(string name)
	{
		cars.Add((name, "00:1A:7D:00:00:" + cars.Count.ToString("X2")));
		scanning?.Invoke(cars[cars.Count - 1].address, name, -50, new byte[0]);
	}

	// Host: the car sends a frame.
	public static void Notify(byte[] frame) => subscribed?.Invoke("FFE4", frame);
}
