/// <summary>
/// Ring buffer of preallocated elements; pushing past capacity overwrites the oldest entry instead
/// of growing.
/// </summary>
public class FixedSizeStack<T> where T : class, new()
{
	T [] array;
	int start;
	int count;
	int capacity;

	public FixedSizeStack(int capacity)
	{
		array = new T[capacity];
		for (int i = 0; i < capacity; ++i)
		{
			array[i] = new T();
		}
		start = 0;
		count = 0;
		this.capacity = capacity;
	}

	public int Count
	{
		get { return count; }
	}

	// used for performance
	public T PushNewElementAndGetReference()
	{
		T ret = array[IndexOfTopElement];
		++count;
		if (count > capacity)
		{
			count = capacity;
			// When full, start moves up by one so the oldest element becomes the slot that gets
			// overwritten.
			++start;
		}
		return ret;
	}

	// Pop() will always retrieve the top element.
	// If the stack is empty, null is returned.
	public T Pop()
	{
		if (count <= 0)
		{
			return null;
		}
		--count;
		return array[IndexOfTopElement];
	}

	public void Clear()
	{
		count = 0;
	}


	private int IndexOfTopElement
	{
		// With capacity 4, start 1 and count 3 the next free slot is (1 + 3) % 4 = 0.
		get { return (start + count) % capacity; }
	}
}
